using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using SimpleJSON;

namespace Alvavex.Bellavex.Api
{
    /// <summary>
    /// Information regarding the current user, such as mail adress and name
    /// </summary>
    [Serializable]
    public class BellavexCurrentUser
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public string Source { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// The Source property is written under the "secure" key, matching what fromJson reads.
        /// </summary>
        private JSONObject toJson()
        {
            var json = new JSONObject();
            json.Add("name", Name);
            json.Add("password", Password);
            json.Add("secure", Source);
            json.Add("email", Email);

            return json;
        }

        /// <summary>
        /// Missing keys are not checked, so absent fields come back as whatever SimpleJSON returns
        /// for a missing node.
        /// </summary>
        public static BellavexCurrentUser fromJson(JSONNode node)
        {
            BellavexCurrentUser user = new BellavexCurrentUser();
            JSONObject json = node.AsObject;

            user.Name = json["name"].Value;
            user.Password = json["password"].Value;
            user.Source = json["secure"].Value;
            user.Email = json["email"].Value;

            return user;
        }
    }

    /// <summary>
    /// An element representing a sharing on Bellavex.
    /// </summary>
    public class BellavexShare
    {
        /// <summary>
        /// ID of the share
        /// </summary>
        public String Id { get; set; }

        /// <summary>
        /// Titel of the share, a short description of what is shared
        /// </summary>
        public String Titel { get; set; }

        /// <summary>
        /// A list containing all viewers (receiving users) of the share
        /// </summary>
        public List<BellavexCurrentUser> Viewers { get; set; }

        /// <summary>
        /// A list containing all the files being shared.
        /// </summary>
        public List<BellavexFile> Files { get; set; }

        public bool Owner { get; set; }

        /// <summary>
        /// The date at which the share will expire.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Converts a given JSON string to an instance of the class
        /// </summary>
        /// <param name="json">A string containing the JSON data</param>
        /// <returns>An instance based on the JSON</returns>
        public static BellavexShare fromJson(string json)
        {
            var share = new BellavexShare();
            var node = JSON.Parse(json).AsObject;

            share.Id = node["id"].Value;
            share.Titel = node["title"].Value;
            share.Owner = node["owner"].AsBool;
            // The delete time is parsed with the current culture, and an unparsable value throws,
            // so the whole share fails to load.
            share.DateTime = DateTime.Parse(node["deleteTime"].Value);

            share.Files = new List<BellavexFile>();
            var files = node["files"].AsArray;
            for (var i = 0; i < files.Count; i++)
            {
                share.Files.Add(BellavexFile.fromJson(files[i]));
            }

            share.Viewers = new List<BellavexCurrentUser>();
            var users = node["viewers"].AsArray;
            for (var i = 0; i < users.Count; i++)
            {
                share.Viewers.Add(BellavexCurrentUser.fromJson(users[i]));
            }

            return share;
        }
    }

    /// <summary>
    /// An item representing the metadata for a file on Bellavex.
    /// Should be used when checking for metadata about a given file
    /// </summary>
    public class BellavexFile
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public BellavexChangeInfo BellavexChangeInfo { get; set; }
        public string DmsUrl { get; set; }
        public string CmisType { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string Type { get; set; }
        public long Size { get; set; }

        public static BellavexFile fromJson(JSONNode node)
        {
            var file = new BellavexFile();
            var json = node.AsObject;

            file.Id = json["id"].Value;
            file.Name = json["name"].Value;
            file.BellavexChangeInfo = BellavexChangeInfo.fromJson(json["changeInfo"]);
            file.DmsUrl = json["dmsUri"].Value;
            file.CmisType = json["cmisType"].Value;
            file.Description = json["description"].Value;
            file.Version = json["version"].Value;
            file.Type = json["type"].Value;
            // Size is read as a long, so values above the int range come back in full.
            long size;
            long.TryParse(json["size"].Value, out size);
            file.Size = size;

            return file;
        }
    }

    public class BellavexChangeInfo
    {
        public DateTime CreationDate { get; set; }
        public long? CreatedBy { get; set; }
        public long? ModifiedBy { get; set; }
        public DateTime? LastModificationDate { get; set; }

        public static BellavexChangeInfo fromJson(JSONNode node)
        {
            var info = new BellavexChangeInfo();
            var json = node.AsObject;

            // The creation date is parsed unconditionally; LastModificationDate is left null when
            // the response has no value for it.
            info.CreationDate = DateTime.Parse(json["creationDate"].Value);
            // AsInt always yields a number, so both nullable IDs always end up holding a value.
            info.CreatedBy = json["createdBy"].AsInt;
            info.ModifiedBy = json["lastModifiedBy"].AsInt;
            var modified = json["lastModificationDate"].Value;
            info.LastModificationDate = string.IsNullOrEmpty(modified) || modified == "null"
                ? (DateTime?)null
                : DateTime.Parse(modified);

            return info;
        }
    }

    /// <summary>
    /// Simple object containing the relevant data.
    /// Listed in a message from the Bellavex Api
    /// </summary>
    public class BellavexUploadResult
    {
        public String FolderId { get; set; }
        public String ViewUser { get; set; }
        public String ManageUser { get; set; }
        public long ShareId { get; set; }

        private string toJson()
        {
            var json = new JSONObject();
            json.Add("folderId", FolderId);
            json.Add("viewUser", ViewUser);
            json.Add("manageUser", ManageUser);
            json.Add("shareId", ShareId);

            return json.ToString();
        }

        public static BellavexUploadResult fromJson(string json)
        {
            var result = new BellavexUploadResult();

            var node = JSON.Parse(json).AsObject;

            result.FolderId = node["folderId"].Value;
            result.ViewUser = node["viewUser"].Value;
            result.ManageUser = node["manageUser"].Value;
            // The share ID is read as a long to match the property.
            long shareId;
            long.TryParse(node["shareId"].Value, out shareId);
            result.ShareId = shareId;

            return result;
        }
    }

    /// <summary>
    /// An object containing the subject and body of a message.
    /// </summary>
    public class BellavexMessageInfo
    {
        public string Subject { get; set; }
        public string Body { get; set; }

        public static BellavexMessageInfo fromJson(string json)
        {
            var info = new BellavexMessageInfo();
            var node = JSON.Parse(json).AsObject;

            info.Subject = node["subject"].Value;
            info.Body = node["body"].Value;

            return info;
        }
    }

    /// <summary>
    /// An object containing information about what should be searched for.
    /// </summary>
    public class SearchCriteria
    {
        public String CodePattern { get; set; }

        public JSONObject toJson()
        {
            JSONObject result = new JSONObject();
            result.Add("codePattern", CodePattern);

            return result;
        }
    }

    public class ShareInfo
    {
        public BellavexCurrentUser User { get; set; }
        public List<BellavexShare> Shares { get; set; }

        public static ShareInfo fromJson(String json)
        {
            var result = new ShareInfo();

            var node = JSON.Parse(json).AsObject;
            result.User = BellavexCurrentUser.fromJson(node["currentUser"]);

            result.Shares = new List<BellavexShare>();
            var array = node["shares"].AsArray;
            for (var i = 0; i < array.Count; i++)
            {
                // Each share node is serialized back to text because BellavexShare.fromJson
                // accepts only a string.
                result.Shares.Add(BellavexShare.fromJson(array[i].ToString()));
            }

            return result;
        }
    }

    internal class ShareUpdate
    {
        public string Title { get; set; }
        public DateTime? DeleteDate { get; set; }

        public JSONObject toJson()
        {
            var result = new JSONObject();
            result.Add("title", Title);
            // A null DeleteDate produces an empty string. Any other date is written in the
            // culture-independent ISO 8601 round-trip form.
            result.Add("deleteTime", DeleteDate?.ToString("o", System.Globalization.CultureInfo.InvariantCulture) ?? "");

            return result;
        }
    }
}
