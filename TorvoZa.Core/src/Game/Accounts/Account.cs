/*
 * Holds one account's ID, name, e-mail and role ID as plain settable properties.
 */
namespace TorvoZa.Game.Accounts
{
    public class Account
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string EMail { get; set; }
        public byte RoleID { get; set; }
    }
}
