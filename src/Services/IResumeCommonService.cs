/*
 * Steps for filling a Word template: check for the template and copy it into memory, collect the
 * content controls to fill for a resume or a cover letter, write profile values into them, strip
 * the controls, and save the result to the resume folder or the cache folder.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using NetMauiDocxResumeCreator.Persistent.Entities;

namespace NetMauiDocxResumeCreator.Services;

public interface IResumeCommonService
{
    bool IsFileExisted(string fileName);

    Task<MemoryStream> CoppyFileToMemoryStream(string fileName);

    List<SdtElement> GetResumeSdtElementsContainElementTag(Document document);

    List<SdtElement> GetCoverLetterSdtElementsContainElementTag(Document document);

    void SetValueToResumeSdtElements(List<SdtElement> sdtElements, ProfileModel profile);

    void SetValueToCoverLetterSdtElements(List<SdtElement> sdtElements, ProfileModel profile);

    void RemoveSdts(Document document);

    void SaveStreamToResumeDirectory(Stream stream, string fileName);

    void SaveStreamToCacheDirectory(Stream stream, string fileName);
}
