/*
 * Receives the close, cancel and confirm events of a confirmation modal.
 */
namespace TalbeNex.Views
{
    public interface ConfirmModalProtocol
    {
        void ModalCloseEvent();
        void ModalCancelEvent();
        void ModalConfirmEvent();
    }
}
