// Plain stand-in for the one imaging class of the WPF assembly PresentationCore that the ribbon's start-up makes
// (a button's image from its file), so that the ribbon can be built where WPF does not run (Mono). It loads and
// draws nothing; only the example and the tests run with it, the plug-in builds against WPF.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public BitmapImage(Uri uriSource) { }
    }
}
