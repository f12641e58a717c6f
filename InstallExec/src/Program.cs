/*
 * Runs the database setup and reports the result on standard output as a single number: 0 when
 * DatabaseSetup.Setup returns true, 1 when any exception escapes.
 */
#region Using

using System;
using System.Security;
using System.Security.AccessControl;
using GarreBex.Install;

#endregion

namespace InstallExec
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string isaacUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                //Creating new RegistrySecruity class
                RegistrySecurity objRegSec = new RegistrySecurity();
                //Adding deatils from RegistryAccessRule Constructor
                objRegSec.AddAccessRule(new RegistryAccessRule(isaacUserName,
                                                               RegistryRights.FullControl,
                                                               InheritanceFlags.None,
                                                               PropagationFlags.None,
                                                               AccessControlType.Allow));
                // When Setup returns false, nothing is printed, so a caller reading the output
                // sees neither 0 nor 1.
                if (DatabaseSetup.Setup())
                    Console.WriteLine(0);

            }
            catch (SecurityException)
            {
                Console.WriteLine(1);
            }
            catch (Exception)
            {
                Console.WriteLine(1);
            }

        }
    }
}
