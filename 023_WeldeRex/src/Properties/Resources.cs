using System.Resources;

namespace WeldeRex.Properties
{
    /// <summary>
    /// The part's resources: the empty template libraries (Architecture, Electric, HVAC, Plumbing,
    /// System, Project, Company) a new library file is written from. The sources hold no such
    /// templates, so this manager finds none (README).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WeldeRex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
