// Stand-in for the maker's window-session library: it opens no windows, as WPF doesn't run here.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
