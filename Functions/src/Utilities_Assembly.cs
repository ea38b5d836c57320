/*
 * Reads data from assemblies: an image stored as an embedded resource in an assembly file on disk,
 * and a version string for the running code. getImageFromAssembly scans the resource names for an
 * exact match and decodes that resource into an Image. getExecutingAssemblyVersion prefers the
 * ClickOnce deployment version when the application is network deployed. Both log any exception to
 * the console and return null or an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Functions;
using System.Deployment.Application;

namespace Functions.Utilities
{
    public static class Utilities_Assembly
    {
        #region Public Functions
        // Loads an embedded image resource, given its full manifest resource name, from the assembly at the given path.
        public static Image getImageFromAssembly(string m_dllPath, string imageNamePath)
        {
            Image img = null;

            // ReflectionOnlyLoadFrom loads the assembly's metadata and resources without running
            // its code; loading it again from the same path reuses the loaded copy.
            try
            {
                // Load the target assembly (WARNING: assume the path is correct!!!)
                Assembly assembly = Assembly.ReflectionOnlyLoadFrom(m_dllPath);

                // Get all its embedded resources
                foreach (String resName in assembly.GetManifestResourceNames())
                {
                    // The name must equal the full manifest name exactly, including namespace and
                    // folder parts and case, for example "MyLib.Images.icon.png".
                    if (resName.Equals(imageNamePath))
                    {
                        using (Stream resStream = assembly.GetManifestResourceStream(resName))
                        {
                            try
                            {
                                // Load the resource as an image object
                                // Copy into a memory stream that stays open for the image's lifetime
                                MemoryStream imageStream = new MemoryStream();
                                // The resource stream is copied because it is disposed when the
                                // using block ends, while Image.FromStream needs its stream to
                                // stay readable for the image's lifetime.
                                resStream.CopyTo(imageStream);
                                img = Image.FromStream(imageStream);
                                if (img != null)
                                {
                                    return img;
                                }
                            }
                            catch (ArgumentException)
                            {
                                // Image.FromStream throws ArgumentException when the data is not a
                                // valid image; img is still null here.
                                return img;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Null when no resource name matched or loading failed.
            return img;
        }

        public static string getExecutingAssemblyVersion()
        {
            string version = string.Empty;

            try
            {
                // GetExecutingAssembly is the assembly containing this code, not the application's
                // entry assembly that Utilities_App reads.
                System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                // When the application runs under ClickOnce, the deployment version is used, and
                // it may differ from the assembly version.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    version = ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
                }
                else
                {
                    if (executingAssembly != null)
                    {
                        version = executingAssembly.GetName().Version.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            // Empty when reading the version threw an exception.
            return version;

        }
        #endregion
    }
}
