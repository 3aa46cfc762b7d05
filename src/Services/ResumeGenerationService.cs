/*
 * Produces a filled Word document from a profile. The template is copied into memory and opened
 * with the Open XML SDK, its content controls are filled with profile data, and then the controls
 * are removed and the result is passed to a save routine. The three public methods differ only in
 * whether cover-letter or resume controls are filled and in which folder receives the output. Each
 * step is delegated to the common service.
 */
using DocumentFormat.OpenXml.Packaging;
using NetMauiDocxResumeCreator.Persistent.Entities;

namespace NetMauiDocxResumeCreator.Services;

public class ResumeGenerationService : IResumeGenerationService
{
    readonly IResumeCommonService _resumeCommonService;

    public ResumeGenerationService(IResumeCommonService resumeCommonService)
    {
        _resumeCommonService = resumeCommonService;
    }

    public Task GenerateResumeResumeDirectory(ProfileModel profile, string templatePath, string fileName)
    {
        return Generate(profile, templatePath, fileName, false, _resumeCommonService.SaveStreamToResumeDirectory);
    }

    public Task GenerateCoverLetterResumeDirectory(ProfileModel profile, string templatePath, string fileName)
    {
        return Generate(profile, templatePath, fileName, true, _resumeCommonService.SaveStreamToResumeDirectory);
    }

    public Task GenerateResumeCacheDirectory(ProfileModel profile, string templatePath, string fileName)
    {
        return Generate(profile, templatePath, fileName, false, _resumeCommonService.SaveStreamToCacheDirectory);
    }

    /// <summary>
    /// save receives the edited stream and the target file name, which lets the public methods
    /// choose the destination folder.
    /// </summary>
    async Task Generate(ProfileModel profile, string templatePath, string fileName, bool isCoverLetter, Action<Stream, string> save)
    {
        // Edits go into the returned MemoryStream, not into the template file, and the stream
        // stays open until save has run.
        using var stream = await _resumeCommonService.CoppyFileToMemoryStream(templatePath);
        // The package is disposed before save runs, because closing the package is what writes the
        // edited parts back into the stream.
        using (var wordDocument = WordprocessingDocument.Open(stream, true))
        {
            var document = wordDocument.MainDocumentPart.Document;
            if (isCoverLetter)
                _resumeCommonService.SetValueToCoverLetterSdtElements(_resumeCommonService.GetCoverLetterSdtElementsContainElementTag(document), profile);
            else
                _resumeCommonService.SetValueToResumeSdtElements(_resumeCommonService.GetResumeSdtElementsContainElementTag(document), profile);
            // This runs only after filling, since the fill step locates values through these same
            // controls.
            _resumeCommonService.RemoveSdts(document);
            document.Save();
        }
        save(stream, fileName);
    }
}
