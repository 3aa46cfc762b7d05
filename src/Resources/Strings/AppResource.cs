namespace NetMauiDocxResumeCreator.Resources.Strings;

// The type behind AppResource.resx (used as IStringLocalizer<AppResource>).
public class AppResource
{
}
