/*
 * Fills a UserData with identity and user-group flags from the UserPermissions table, keyed on the
 * mail address passed as id. Work happens only when id differs from the id already stored on the
 * user, so a repeated call for the same account returns the object unchanged and runs no query.
 * The address is split into local part and domain. The rows for that domain whose MailUser is
 * empty or matches the local part are read, and the chosen group string is turned into boolean
 * flags and a role list. The same instance is changed in place and returned in an already
 * completed Task.
 */
using System.Data;
using Tordalio;
using DRATAREN.IServices;

namespace DRATAREN.Services
{
    //Gets user permissions from the database using sql calls
    public class UserPermissionsService: IUserPermissionsService
    {
        public Task<UserData> GetTordalioUser(string id, string name, bool oem, UserData user)
        {
            if (id != user.MyTordalioAzID)
            {
                user.MyTordalioAzID = id;
                user.MyTordalioAzName = name;
                user.MyTordalioAzUgOEM = oem;

                // The dictionary is cleared and rebuilt, so keys from the previously stored
                // account do not remain; "mail" gets the id, "lastname" gets the name.
                user.MyTordalioData.Clear();
                user.MyTordalioData.Add("mail", id);
                user.MyTordalioData.Add("lastname", name);
                user.MyTordalioData.Add("firstname", "");

                // All group flags and the role list are reset here and stay cleared
                // unless a usergroup row is found.
                user.Usergroup_Admin = user.Usergroup_BIM = user.Usergroup_OEM = user.Usergroup_ACP = user.Usergroup_SQD = false;
                user.Usergroup_Warr = user.Usergroup_Tester = false;
                user.UserRoleList = new List<string>();

                if (!string.IsNullOrEmpty(id))
                {
                    // The caller's OEM flag is applied before the lookup, so it still holds when
                    // no row matches or the query fails.
                    user.Usergroup_OEM = oem;

                    string workingID = "";
                    string mailDomain = "";
                    string[] domain = id.Split('@');
                    if (domain.Length == 2)
                    {
                        workingID = domain[0];
                        mailDomain = domain[1];
                    }

                    if (!string.IsNullOrEmpty(workingID) && !string.IsNullOrEmpty(mailDomain))
                    { 
                        string usergroup = "";
                        // Rows with an empty MailUser are domain-wide defaults; rows whose
                        // MailUser matches the local part are user-specific.
                        string sql = @" SELECT  MailUser, MailDomain, UserGroup " +
                                     @" FROM    UserPermissions " +
                                     @" WHERE    " +
                                     @" ( LOWER(MailDomain) = LOWER(@mailDomain) ) " +
                                     @" AND " +
                                     @"    (   " +
                                     @"    (MailUser is null)  " +
                                     @"    OR (MailUser like '') " +
                                     @"    OR (LOWER(MailUser) = LOWER(@workingID))  " +
                                     @"    ) " +
                                     @" ORDER BY MailUser ";

                        var paramList = new Dictionary<string, object>
                        {
                            { "@mailDomain", mailDomain },
                            { "@workingID", workingID }
                        };

                        var mySqlDb = new SqlDataBase();
                        var result = mySqlDb.SqlQuery(sql, paramList);
                                                    
                        if (result.Success)
                        {
                            // Rows arrive sorted by MailUser. A row with an empty MailUser sets
                            // the group only while none has been set yet, and any row with a
                            // MailUser overwrites it, so a user-specific row takes priority over a
                            // domain-wide one.
                            foreach (var data in result.Data)
                            {
                                var myMailUser = data["MailUser"].s;
                                var myMailDomain = data["MailDomain"].s;
                                if (string.IsNullOrEmpty(myMailUser) && string.IsNullOrEmpty(usergroup))
                                { usergroup = data["UserGroup"].s; }
                                if (!string.IsNullOrEmpty(myMailUser))
                                { usergroup = data["UserGroup"].s; }
                            }
                        }

                        if (!string.IsNullOrEmpty(usergroup))
                        {
                            // Each flag is a case-sensitive substring test on the whole group
                            // string, so "ADMIN,OEM" sets both Admin and OEM.
                            user.Usergroup_Admin = (usergroup.IndexOf("ADMIN") > -1);
                            // OEM stays true when the caller passed oem, even if the group string
                            // lacks "OEM".
                            user.Usergroup_OEM = (usergroup.IndexOf("OEM") > -1) | oem;
                            user.Usergroup_BIM = (usergroup.IndexOf("BIM") > -1);
                            user.Usergroup_ACP = (usergroup.IndexOf("ACP") > -1);
                            user.Usergroup_SQD = (usergroup.IndexOf("SQD") > -1);
                            user.Usergroup_Warr = (usergroup.IndexOf("WARR") > -1);
                            user.Usergroup_Tester = (usergroup.IndexOf("TESTER") > -1);

                            // "ADMIN,,BIM" gives ["ADMIN", "BIM"]: empty entries are dropped, but
                            // entries are not trimmed.
                            user.UserRoleList = usergroup.Split(',').Where(x => !string.IsNullOrEmpty(x)).ToList();
                        }
                    }

                }

            }
            return Task.FromResult(user);
        }

    }
}
