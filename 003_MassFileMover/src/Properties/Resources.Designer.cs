namespace MassFileMover.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MassFileMover.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon MassFileMoverIcon
        {
            get
            {
                return ((System.Drawing.Icon)(ResourceManager.GetObject("MassFileMoverIcon")));
            }
        }
    }
}
