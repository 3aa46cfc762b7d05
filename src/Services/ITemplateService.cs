/*
 * Supplies the template documents the user can choose from.
 */
using NetMauiDocxResumeCreator.Models;

namespace NetMauiDocxResumeCreator.Services;

public interface ITemplateService
{
    IEnumerable<TemplateModel> GetTemplates();
}
