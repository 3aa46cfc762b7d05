/*
 * Reads one profile from a stream reader and writes one to a stream writer as text.
 */
using NetMauiDocxResumeCreator.Persistent.Entities;

namespace NetMauiDocxResumeCreator.Services.Storage;

public interface IProfileStorageService
{
    ProfileModel LoadFile(StreamReader reader);

    void SaveFile(StreamWriter writer, ProfileModel profile);
}
