/*
 * Writes a whole profile to JSON with Newtonsoft.Json default settings and reads it back into a
 * new ProfileModel. The SQLite [Ignore] attribute has no effect on this serializer, so the child
 * lists are included.
 */
using NetMauiDocxResumeCreator.Persistent.Entities;
using Newtonsoft.Json;

namespace NetMauiDocxResumeCreator.Services.Storage;

public class ProfileStorageService : IProfileStorageService
{
    public ProfileModel LoadFile(StreamReader reader)
    {
        return (ProfileModel)JsonSerializer.Create().Deserialize(reader, typeof(ProfileModel));
    }

    public void SaveFile(StreamWriter writer, ProfileModel profile)
    {
        JsonSerializer.Create().Serialize(writer, profile);
    }
}
