/*
 * Callback contract for picker hosts: receive one selected item, a list of selected ids, or a
 * signal to enable the view.
 */
using System.Collections.Generic;
using TalbeNex.Models;

namespace TalbeNex.Templates
{
    public interface PickerProtocol
    {
        void SetSelected(IPickerObjectSelected objectSelected);
        void SelectedIds(List<long> ids);
        void EnableView();
    }
}
