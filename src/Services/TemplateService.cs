/*
 * Returns a fixed list of two template file names. A new list is built on every call, so callers
 * cannot change what later calls receive.
 */
using NetMauiDocxResumeCreator.Models;

namespace NetMauiDocxResumeCreator.Services;

public class TemplateService : ITemplateService
{
    public IEnumerable<TemplateModel> GetTemplates()
    {
        return new List<TemplateModel>
        {
            new TemplateModel { TemplateFileName = "Single Column.docx" },
            new TemplateModel { TemplateFileName = "Two Columns.docx" },
        };
    }
}
