using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using alveZa;

namespace pribeTro
{
    /// <summary>
    /// The DirectoryEntry objects of DeleteGroup are never disposed; the other methods dispose
    /// those that they don't return.
    /// </summary>
    class ADManager
    {
        /// <summary>
        /// 在目录服务上创建组
        /// </summary>
        /// <param name="name">组名称</param>
        /// <param name="ouPath">组上级的路径</param>
        /// <returns>返回新组的groupDN</returns>
        public string CreateGroup(string ouPath, string name)
        {
            string groupPath = "LDAP://CN=" + name + "," + ouPath;

            if (!DirectoryEntry.Exists(groupPath))
            {
                try
                {
                    using (DirectoryEntry newOU = new DirectoryEntry("LDAP://" + ouPath))
                    using (DirectoryEntry newGroup = newOU.Children.Add("CN=" + name, "group"))
                    {
                        newGroup.Properties["sAmAccountName"].Value = name;
                        // The literal 0x80000008 is larger than int.MaxValue, so the cast must be
                        // unchecked to compile; it stores the negative signed 32-bit value with
                        // the same bits.
                        newGroup.Properties["groupType"].Value = unchecked((int)0x80000008);

                        newGroup.CommitChanges();
                    }
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                    // The exception is written to the console and then rethrown unchanged, so
                    // callers still see the failure.
                    throw;
                }
            }
            else
            {
                System.Console.WriteLine(groupPath + " already exists");
            }

            return groupPath;
        }


        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="groupPath">完整组路径</param>
        /// <param name="ouPath">完整的上级路径</param>
        public void DeleteGroup(string ouPath, string groupPath)
        {
            //把前缀去掉
            groupPath = groupPath.Replace("LDAP://", "");
            ouPath = ouPath.Replace("LDAP://", "");
            string ADPath = "LDAP://" + groupPath;
            if (DirectoryEntry.Exists(ADPath))
            {
                try
                {
                    DirectoryEntry ouDir = new DirectoryEntry("LDAP://" + ouPath);
                    DirectoryEntry groupDir = new DirectoryEntry("LDAP://" + groupPath);
                    // Children.Remove deletes the group object from its parent container in the
                    // directory.
                    ouDir.Children.Remove(groupDir);
                    groupDir.CommitChanges();
                }
                catch (System.Exception ex)
                {
                    // Every exception is swallowed here, so a failed delete is only visible on the
                    // console.
                    System.Console.WriteLine(ex.Message);
                }
            }
            else
            {
                System.Console.WriteLine(ADPath + " doesn't exist");
            }
        }


        /// <summary>
        /// 添加组成员
        /// </summary>
        /// <param name="userDn">用户DN：LDAP://cn=user1,ou=abc,dc=abc,dc=com、LDAP://server/cn=user1,ou=abc,dc=abc,dc=com、user1</param>
        /// <param name="groupDn">组DN：LDAP://cn=group1,ou=abc,dc=abc,dc=com、LDAP://server/cn=groupa,ou=abc,dc=abc,dc=com</param>
        public void AddToGroup(string userDn,string groupDn)
        {
            try
            {
                userDn = userDn.Replace("LDAP://", "");
                groupDn = groupDn.Replace("LDAP://", "");
                // "server/cn=user1,ou=abc,dc=abc,dc=com" splits into two parts and keeps
                // "cn=user1,ou=abc,dc=abc,dc=com". A bare "user1" has no slash and is used as is,
                // and a value with more than one slash is also left whole.
                string[] userDnParts = userDn.Split("/".ToArray());
                if (userDnParts.Length == 2) {
                    userDn = userDnParts[1];
                }
                // groupDn keeps any "server/" part, so binding goes to that server when one is
                // given.
                using (DirectoryEntry myGroup = new DirectoryEntry("LDAP://" + groupDn))
                {
                    myGroup.Properties["member"].Add(userDn);
                    myGroup.CommitChanges();
                    myGroup.Close();
                }
            }
            catch (DirectoryServicesCOMException e)
            {
                // Only directory COM errors are caught and logged; any other exception reaches the
                // caller.
                Helper.WriteLog(string.Format("Add user {0} to AD group {1}failed by:{2}, :{3} ", userDn, groupDn, e.Message, e.StackTrace + e.InnerException));
            }
        }

        /// <summary>
        /// 删除组成员
        /// </summary>
        /// <param name="userDn">用户DN：LDAP://cn=user1,ou=abc,dc=abc,dc=com、LDAP://server/cn=user1,ou=abc,dc=abc,dc=com、user1</param>
        /// <param name="groupDn">组DN：LDAP://cn=group1,ou=abc,dc=abc,dc=com、LDAP://server/cn=groupa,ou=abc,dc=abc,dc=com</param>
        public void RemoveUserFromGroup(string userDn, string groupDn)
        {
            try
            {
                userDn = userDn.Replace("LDAP://", "");
                groupDn = groupDn.Replace("LDAP://", "");
                string[] userDnParts = userDn.Split("/".ToArray());
                if (userDnParts.Length == 2)
                {
                    userDn = userDnParts[1];
                }

                using (DirectoryEntry myGroup = new DirectoryEntry("LDAP://" + groupDn))
                {
                    // Takes the same DN form as AddToGroup, so a value that was added through that
                    // method can be removed with the same input.
                    myGroup.Properties["member"].Remove(userDn);
                    myGroup.CommitChanges();
                    myGroup.Close();
                }
            }
            catch (DirectoryServicesCOMException e)
            {
                Helper.WriteLog(string.Format("Remove user {0} from AD group {1} failed by:{2}, :{3} ", userDn, groupDn, e.Message, e.StackTrace + e.InnerException));
            }
        }


        /// <summary>
        /// 按域账号查询对象
        /// </summary>
        /// <param name="alias">域账户名</param>
        /// <param name="domainName">域名称</param>
        /// <returns>搜索结果：DirectoryEntry</returns>
        public DirectoryEntry SearchADByAlias(string alias, string domainName) {
            String ADPath = "LDAP://" + domainName;
            SearchResult result;
            // The alias is escaped before it goes into the filter, so characters such as "*" match
            // literally instead of acting as wildcards.
            using (DirectorySearcher searcher = new DirectorySearcher(ADPath)
            {
                Filter = "(sAMAccountName=" + EscapeLdapFilterValue(alias) + ")", //查找条件过滤
                SearchScope = SearchScope.Subtree //检索的范围
            })
            {
                result = searcher.FindOne();
            }

            //如果在改域中未找到结果，则到所有域中查找
            if (result == null)
            {
                // On a miss, the ADsPath of each domain in the current forest is collected and the
                // search is repeated across them in the order they are listed.
                var domains = Forest.GetCurrentForest().Domains;
                var list = new List<string>();
                foreach (Domain domain in domains)
                {
                    using (DirectoryEntry domainEntry = domain.GetDirectoryEntry())
                    {
                        list.Add(domainEntry.Path);
                    }
                }
                return SearchADByAliasInDomains(alias, list);
            }
            else {
                // The DirectoryEntry is returned undisposed, so disposing it falls to the caller.
                return result.GetDirectoryEntry();
            }
        }

        /// <summary>
        /// 按域账号查询对象
        /// 指定域列表查询
        /// </summary>
        /// <param name="alias">域账户名</param>
        /// <param name="domainsName">域名列表</param>
        /// <returns>搜索结果：DirectoryEntry</returns>
        public DirectoryEntry SearchADByAliasInDomains(string alias, List<string> domainsName) {
            // Domains are tried in list order and the first match wins; an empty list, or no match
            // anywhere, returns null.
            foreach (string domainName in domainsName) {
                SearchResult result;
                using (DirectoryEntry startEntry = new DirectoryEntry(domainName))
                using (DirectorySearcher searcher = new DirectorySearcher(startEntry)
                {
                    Filter = "(sAMAccountName=" + EscapeLdapFilterValue(alias) + ")" //查找条件过滤
                })
                {
                    result = searcher.FindOne();
                }
                Helper.WriteLog(string.Format("Search user {0} in domain {1}", alias, domainName));
                if (result != null)
                {
                    return result.GetDirectoryEntry();
                }
                Helper.WriteLog(string.Format("Can't find user {0} in domain {1}", alias, domainName));
            }
            return null;
        }

        /// <summary>
        /// 按域账号查询对象
        /// 一直循环到AD同步完成为止
        /// </summary>
        /// <param name="alias">域账户名</param>
        /// <param name="domainName">域名称</param>
        /// <returns>搜索结果：DirectoryEntry</returns>
        public DirectoryEntry SearchADByAlias(string alias, string domainName, bool waitForADSync)
        {
            SearchResult result = null;
            String ADPath = "LDAP://" + domainName;
            using (DirectorySearcher searcher = new DirectorySearcher(ADPath))
            {
                searcher.SearchScope = SearchScope.Subtree;
                searcher.Filter = "(sAMAccountName=" + EscapeLdapFilterValue(alias) + ")";
                // Up to 300 attempts, each followed by a one-second sleep, so a miss blocks for
                // about five minutes, and even a hit on the first try returns only after about one
                // second.
                int maxtryCount = 300;
                while (result == null && maxtryCount > 0)
                {
                    result = searcher.FindOne();
                    maxtryCount--;
                    System.Threading.Thread.Sleep(1000);
                }
            }
            
            if (null == result)
            {
                // Unlike the other overload, a miss here throws instead of returning null or
                // searching other domains.
                throw new Exception("在域" + domainName + "中找不到帐号为" + alias + "的对象");
            }

            return result.GetDirectoryEntry();
        }

        /// <summary>
        /// Replaces each backslash, asterisk, parenthesis or NUL with "\" and its two-digit hex
        /// code, so "a*b" becomes "a\2ab". Each character is handled once, so the backslashes this
        /// inserts are never escaped again.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            // A null alias gives null, and concatenation then turns the filter into
            // "(sAMAccountName=)".
            if (value == null) return null;
            var sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        #region demo
        /// <summary>
        /// Only constructs an ADManager, prints any exception to the console, then waits for a key
        /// press.
        /// </summary>
        void DemoCode()
        {
            try
            {
                ADManager group = new ADManager();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                System.Console.WriteLine(ex.StackTrace);
            }
            System.Console.WriteLine("Press any key to exit");
            System.Console.ReadKey();
        }
        #endregion
    }
}
