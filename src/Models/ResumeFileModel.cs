/*
 * Plain data holder for a generated file's name, path, creation date and size.
 */
namespace NetMauiDocxResumeCreator.Models;

public class ResumeFileModel
{
    public string FileName { get; set; }
    public string FilePath { get; set; }
    public string CreatedDate { get; set; }
    public long FileSize { get; set; }
}
