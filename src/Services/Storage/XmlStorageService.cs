/*
 * Class with no members that implements the empty IXmlStorageService interface.
 */
namespace NetMauiDocxResumeCreator.Services.Storage;

public class XmlStorageService : IXmlStorageService
{
}
