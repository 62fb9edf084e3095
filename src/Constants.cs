/// <summary>
/// Static strings for the cloud and online services: two key and secret pairs, a world room id, and
/// the database and collection names for users, clans and feedback.
/// </summary>
public class Constants
{

    public static string apiKeyCloudAPI = "YOUR_APP42_API_KEY";
    public static string secretKeyCloudAPI =
       "YOUR_APP42_SECRET_KEY";
    public static string apiKeyOnline = "YOUR_APPWARP_API_KEY";
    public static string secretKeyOnline =
       "YOUR_APPWARP_SECRET_KEY";


    public static string idRoomWorld = "471455660";

    public static string databaseKey = "FASTOFCLANS";
    public static string collectionUserKey = "Users";
    public static string collectionClansKey = "Clans";
    public static string collectionFeedbackKey = "Feedback";
}
