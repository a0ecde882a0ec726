/*
 * Callback type that acts on a contact given its sign-in name.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
    internal delegate Boolean ContactActionPerformer(String signinName);
}
