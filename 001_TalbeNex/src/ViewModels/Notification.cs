/*
 * A notification record for lists, with display helpers: the date formatted for Mexican Spanish,
 * and a read state derived from Status, where 5 means read.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
namespace TalbeNex.ViewModels
{
    public class Notification
    {
        public long Id { get; set; }
        public short Status { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }

        public string DateString => Date.ToString("dd-MMM-yyyy", CultureInfo.CreateSpecificCulture("es-MX"));

        public bool Read => Status == 5;

        public Color ReadedColor
        {
            get
            {
                // Unread notifications get the GrayLight color from application resources; read
                // ones get white.
                if (Status != 5)
                {
                    Application.Current.Resources.TryGetValue("GrayLight", out var color);
                    return (Color)color;
                }

                return Color.White;
            }
        }
    }
}
