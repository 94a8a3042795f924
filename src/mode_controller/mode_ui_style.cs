/*
 * Marker interface with no members; it demands nothing of implementers.
 */
namespace mode_controller {
    public interface mode_ui_style {
    }
}
