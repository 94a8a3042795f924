// Stand-in for WPF's PresentationCore, which Linux does not have, for the tests only: the plain runtime must
// resolve the WPF types in the signatures of mode_controller.mode to load a class implementing it (stubs/mode).
// It holds just those types, empty: the tests call no member that uses them.
namespace System.Windows.Media { public abstract class ImageSource { } }
namespace System.Windows.Media.Imaging { public class BitmapImage : ImageSource { } }
