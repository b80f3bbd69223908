/*
 * Login database settings section, which adds nothing to DatabaseSection's fields.
 */
using System;



using TorvoZa.Utils.Config.Section;



namespace TorvoZa.LoginService.Config

{

#pragma warning disable 1591

    [Serializable]

    public class LoginDatabaseSection : DatabaseSection

    {

    }

}
