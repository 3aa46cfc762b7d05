/*
 * Holds the file name of one document template offered to the user.
 */
namespace NetMauiDocxResumeCreator.Models;

public class TemplateModel
{
    public string TemplateFileName { get; set; }
}
