/*
 * Builds a filled document from a profile and a template path: a resume or a cover letter saved to
 * the resume folder, or a resume saved to the cache.
 */
using NetMauiDocxResumeCreator.Persistent.Entities;

namespace NetMauiDocxResumeCreator.Services;

public interface IResumeGenerationService
{
    Task GenerateResumeResumeDirectory(ProfileModel profile, string templatePath, string fileName);

    Task GenerateCoverLetterResumeDirectory(ProfileModel profile, string templatePath, string fileName);

    Task GenerateResumeCacheDirectory(ProfileModel profile, string templatePath, string fileName);
}
