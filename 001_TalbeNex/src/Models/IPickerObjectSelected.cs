/*
 * An item a picker can show and select: its id, text and image, expanded and selected flags, and a
 * nested Sublist.
 */
using System.Collections.Generic;

namespace TalbeNex.Models
{
    public interface IPickerObjectSelected
    {
        long SelectedId { get; }
        string PickerDescription { get; }
        string Image { get; }
        bool Expanded { get; set; }
        bool Selected { get; set; }
        bool Father { get; }
        List<IPickerObjectSelected> Sublist { get; }
        bool HasSoons { get; set; }
    }
}
