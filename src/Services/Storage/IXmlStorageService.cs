/*
 * Interface that declares no members and is implemented by XmlStorageService.
 */
namespace NetMauiDocxResumeCreator.Services.Storage;

public interface IXmlStorageService
{
}
