/*
 * Derives permission groups for a user from an email-style id and writes them onto the given
 * UserData, which is returned in an already completed task. When the id differs from the one
 * stored on the user, identity fields and all group flags are reset and the OEM flag is taken from
 * the caller. UserPermissions rows for the id's domain are then read, and a user-specific row's
 * group string outranks a domain-wide one. An unchanged id returns the user untouched.
 */
using Tordalio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Azure.Core.HttpHeader;

namespace API.Services
{
    public class UserPermissionsService : IServices.IUserPermissionsService
    {

        public Task<UserData> GetTordalioUser(string id, string name, bool oem, UserData user)
        {
            // With the same id nothing is recomputed, so changes to the permission table only take
            // effect once a different id is passed.
            if (id != user.MyTordalioAzID)
            {
                user.MyTordalioAzID = id;
                user.MyTordalioAzName = name;
                user.MyTordalioAzUgOEM = oem;
                user.MyTordalioData.Clear();
                user.MyTordalioData.Add("mail", id);
                user.MyTordalioData.Add("lastname", name);
                user.MyTordalioData.Add("firstname", "");

                // All groups are cleared first so nothing from the previous user carries over when
                // the lookup finds no match.
                user.Usergroup_Admin = false;
                user.Usergroup_Warr = false;
                user.UserRoleList = new List<string>();
                user.Usergroup_BIM = false;
                user.Usergroup_OEM = false;
                user.Usergroup_ACP = false;
                user.Usergroup_SQD = false;
                if (!string.IsNullOrEmpty(id))
                {
                    user.Usergroup_OEM = oem;
                    string idUser = "";
                    string idDomain = "";
                    // The lookup needs exactly one '@' with text on both sides, so an id like
                    // a@b@c, or one without '@', skips the query and keeps only the OEM flag.
                    string[] idDd = id.Split(new char[] { '@' });
                    if (idDd.Length == 2)
                    {
                        idUser = idDd[0];
                        idDomain = idDd[1];
                    }

                    if (!string.IsNullOrEmpty(idUser) && !string.IsNullOrEmpty(idDomain))
                    {
                        string permGroup = "";
                        // The domain matches case-insensitively, and rows whose MailUser is null
                        // or empty apply to every user of that domain.
                        string sqltext = " SELECT  MailUser, MailDomain, UserGroup "
                            + " FROM    UserPermissions "
                            + " WHERE   ( LOWER(MailDomain) = LOWER(@mailDomain) ) "
                            + " AND     ("
                            + "   (MailUser is null) "
                            + "            OR (MailUser like '') "
                            + "            OR (LOWER(MailUser) = LOWER(@mailUser))"
                            + " ) ORDER BY MailUser ";
                        Dictionary<string, object> queryParams = new Dictionary<string, object>()
                        {
                            { "@mailDomain", idDomain },
                            { "@mailUser", idUser }
                        };

                        // A new database object is created for each lookup that reaches this
                        // point.
                        SqlDataBase sqlSideDB = new SqlDataBase();
                        SqlDBResult res = sqlSideDB.SqlQuery(sqltext, queryParams);

                        if (res.Success)
                        {
                            foreach (Dictionary<string, SqlDBResult.value> rowdd in res.Data)
                            {
                                string mailus = rowdd["MailUser"].s;
                                string mailda = rowdd["MailDomain"].s;
                                // A domain-wide row only fills an empty result, while a
                                // user-specific row always overwrites, so the user's own row wins
                                // in any order: (null, OEM) and (jo, ADMIN,BIM) give ADMIN,BIM.
                                if (string.IsNullOrEmpty(mailus) && string.IsNullOrEmpty(permGroup))
                                    permGroup = rowdd["UserGroup"].s;
                                if (!string.IsNullOrEmpty(mailus))
                                    permGroup = rowdd["UserGroup"].s;
                            }
                        }

                        if (!string.IsNullOrEmpty(permGroup))
                        {
                            // Flags are substring tests on the whole group string, so ADMIN,BIM
                            // sets Admin and BIM and leaves the rest false.
                            user.Usergroup_Admin = permGroup.IndexOf("ADMIN") > -1;
                            // The caller's oem flag keeps OEM set even when the group string lacks
                            // it.
                            user.Usergroup_OEM = permGroup.IndexOf("OEM") > -1 | oem;
                            user.Usergroup_BIM = permGroup.IndexOf("BIM") > -1;
                            user.Usergroup_ACP = permGroup.IndexOf("ACP") > -1;
                            user.Usergroup_SQD = permGroup.IndexOf("SQD") > -1;
                            user.Usergroup_Warr = permGroup.IndexOf("WARR") > -1;
                            // Empty entries are dropped but not trimmed, so ADMIN,,BIM gives ADMIN
                            // and BIM.
                            user.UserRoleList = permGroup.Split(',').Where(x => !string.IsNullOrEmpty(x)).ToList();
                        }
                    }
                }
            }

            return Task.FromResult(user);
        }
    }
}
