/*
 * Looks accounts up in the Accounts table by name, e-mail or id for the worlds' account requests.
 */
using System.Data.SqlClient;
using TorvoZa.Game.Accounts;

namespace TorvoZa.LoginService.Game.Accounts
{
    [GameServerModule(ServerType.BackEnd, GameInitalStage.Session)]
    public class LoginAccountManager
    {
        /// <summary>
        /// Instance is null until InitialAccountManager runs; the lookups are instance methods, so
        /// callers reach them through Instance.
        /// </summary>
        public static LoginAccountManager Instance { get; private set; }

        [InitializerMethod]
        public static bool InitialAccountManager()
        {
            Instance = new LoginAccountManager();
            return true;
        }

        public bool GetAccountByName(string Name, out Account Account) => GetAccount("SELECT ID, Name, EMail, RoleID FROM Accounts WHERE Name = @Value", Name, out Account);

        public bool GetAccountByEMail(string EMail, out Account Account) => GetAccount("SELECT ID, Name, EMail, RoleID FROM Accounts WHERE EMail = @Value", EMail, out Account);

        public bool GetAccountByID(int ID, out Account Account) => GetAccount("SELECT ID, Name, EMail, RoleID FROM Accounts WHERE ID = @Value", ID, out Account);

        private static bool GetAccount(string Query, object Value, out Account Account)
        {
            // The value is passed as the @Value parameter rather than written into the SQL text,
            // so a name containing quotes is matched exactly as written.
            SQLResult pRes = DB.Select(DatabaseType.Login, Query, new SqlParameter("@Value", Value));
            // Only row 0 is read, so if several accounts share a name or e-mail, the row the
            // database returns first is used. No matching row gives a null Account and false.
            Account = pRes.Count == 0 ? null : new Account
            {
                ID = pRes.Read<int>(0, "ID"),
                Name = pRes.Read<string>(0, "Name"),
                EMail = pRes.Read<string>(0, "EMail"),
                RoleID = pRes.Read<byte>(0, "RoleID"),
            };
            return Account != null;
        }
    }
}
