/*
 * Reads an LDAP directory subtree into a flat list of AdModel records, each pointing to its parent
 * by id. GetUserAndTeamList binds with the given credentials through CreateEntry, then GetAllList
 * starts the walk at that entry. GetTreeList adds the root organizational unit and hands off to
 * GetChildList, which recurses through the children and fills one shared list. Ids are the raw
 * objectGUID bytes written as hyphen-separated hex pairs.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace DBService
{
    internal class ActiveDirectoryHelper
    {
        public static List<AdModel> GetUserAndTeamList(string ldap, string username, string password)
        {
            List<AdModel> adModels = new List<AdModel>();
            DirectoryEntry dEntry = new DirectoryEntry();
            // CreateEntry either returns true or throws, so a failed bind reaches the caller as an
            // exception rather than as an empty list.
            if (CreateEntry(ldap, username, password, out dEntry))
            {
                adModels = GetAllList(dEntry);
            }
            return adModels;
        }

        public static bool CreateEntry(string ldap, string username, string password, out DirectoryEntry entry)
        {
            entry = new DirectoryEntry();
            try
            {
                entry.Path = string.Format("LDAP://{0}", ldap);
                entry.Username = username;
                entry.Password = password;
                entry.AuthenticationType = AuthenticationTypes.Secure;
                // RefreshCache makes the entry contact the server now, so a wrong path or wrong
                // credentials fail inside this try block and not on a later property read.
                entry.RefreshCache();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure becomes one new exception with a fixed message; the caught exception
                // is not passed on as its inner exception.
                throw new Exception("用户认证失败");
            }
        }

        public static List<AdModel> GetAllList(DirectoryEntry entry)
        {
            List<AdModel> mList = new List<AdModel>();
            DirectorySearcher directory = new DirectorySearcher(entry, "objectclass=*"); //定义检索的环境

            // SearchRoot returns the entry the searcher was built on, so the tree walk starts at
            // the bound entry itself.
            return GetTreeList(directory.SearchRoot);
        }

        public static List<AdModel> GetTreeList(DirectoryEntry entry)
        {
            List<AdModel> mList = new List<AdModel>();
            // The root is listed only when it has both attributes, so a root that is not an
            // organizational unit of this kind gives an empty list.
            if (entry.Properties.Contains("ou") && entry.Properties.Contains("objectguid"))
            {
                string ou = entry.Properties["ou"][0].ToString();
                // The bytes are formatted in their stored order, for example "3F-A0-…", not in the
                // form Guid.ToString would give.
                string strObjectGuid = BitConverter.ToString(entry.Properties["objectguid"][0] as byte[]);
                mList.Add(new AdModel(strObjectGuid, ou, 1, "", ""));
                GetChildList(entry, strObjectGuid, mList);
            }
            return mList;
        }

        public static void GetChildList(DirectoryEntry entry, string parentId, List<AdModel> mList)
        {
            foreach (DirectoryEntry cEntry in entry.Children)
            {
                string schemaName = cEntry.SchemaClassName;
                // Name is the relative name, such as "OU=Sales", so parms[1] is "Sales"; text
                // after a second '=' would not be included.
                var parms = cEntry.Name.Split('=');
                string parm1 = parms[0];
                string parm2 = parms[1];
                string sId = string.Empty;

                if (cEntry.Properties.Contains("objectguid"))
                {
                    byte[] objectguid = cEntry.Properties["objectguid"][0] as byte[];
                    sId = BitConverter.ToString(objectguid);
                }
                // This is a linear search of the whole list, so an id already present is never
                // added a second time.
                var IsExist = mList.Exists(m => m.Id == sId);

                if (schemaName == "organizationalUnit")
                {
                    if (!IsExist)
                    {
                        mList.Add(new AdModel(sId, parm2, 1, parentId, ""));
                    }
                    // The recursion runs even when this unit was already listed, and it passes
                    // this unit's id as the parent of its children; entries of any other schema
                    // class are neither listed nor descended into.
                    GetChildList(cEntry, sId, mList);
                }
                else if (schemaName == "inetOrgPerson")
                {
                    string strCN = string.Empty;
                    if (cEntry.Properties.Contains("cn"))
                    {
                        // Person entries are shown by their cn value and not by the relative-name
                        // value; when there is no cn, the name stays empty.
                        strCN = cEntry.Properties["cn"][0].ToString();
                    }
                    if (!IsExist)
                    {
                        mList.Add(new AdModel(sId, strCN, 2, parentId, ""));
                    }
                }
            }
        }
    }
}
