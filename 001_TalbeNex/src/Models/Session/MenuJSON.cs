/*
 * Describes a menu reply made of a code, a message and a list of menu items, each carrying
 * per-platform icon lists. An item's Image property picks an icon URL for the running platform.
 * When no icon fits, it falls back to a bundled file name that ImageIcon chooses from
 * MenuSectionApp.
 */
using System.Collections.Generic;
using Xamarin.Forms;
namespace TalbeNex.Models.Session
{
    public class MenuJSON
    {
        public class Image
        {
            public string type { get; set; }
            public string url { get; set; }
        }
        public class MenuIcon
        {
            public List<Image> android { get; set; }
            public List<Image> ios { get; set; }
        }
        public class MenuItem
        {
            public string MenuId { get; set; }
            public string MenuType { get; set; }
            public string MenuSection { get; set; }
            public string MenuSectionApp { get; set; }
            public MenuIcon MenuIcon { get; set; }
            public string Image
            {
                get
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // A null MenuIcon, a null list, no entry of type "xxhdpi" or a matching
                        // entry with a null url all yield null, so the ?? falls back to the local
                        // icon.
                        return MenuIcon?.android?.Find(it => it.type == "xxhdpi")?.url ?? ImageIcon(MenuSectionApp);
                    }
                    else
                    {
                        // Every platform other than Android reads the ios list and looks for the
                        // "3X" entry, with the same fallback.
                        return MenuIcon?.ios?.Find(it => it.type == "3X")?.url ?? ImageIcon(MenuSectionApp);
                    }
                }
            }
        }
        public string code { get; set; }
        public string message { get; set; }
        public List<MenuItem> response { get; set; }
        /// <summary>
        /// Unknown or null section names reach the default, so every item gets some image; for
        /// example, "news" gives "noticias.png" and "shop" gives "ico_home.png".
        /// </summary>
        private static string ImageIcon(string section)
        {
            switch (section)
            {
                case "my_account":
                    return "mi_cuenta.png";
                case "catalog":
                    return "catalogo_premios.png";
                case "promotions":
                    return "promociones.png";
                case "customer_registration":
                    return "registro_cliente.png";
                case "sale_registration":
                    return "registro_venta.png";
                case "ticket_registration":
                    return "registro_ticket.png";
                case "notifications":
                    return "notifications.png";
                case "news":
                    return "noticias.png";
                case "contact":
                    return "contacto_aclaraciones.png";
                case "terms":
                    return "terminos_condiciones.png";
                case "privacy":
                    return "aviso_privacidad.png";
                default:
                    return "ico_home.png";
            }
        }
    }
}
