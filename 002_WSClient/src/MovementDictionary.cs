/*
 * Translates integer movement codes into Spanish display labels through one static dictionary that
 * is built when the class is first used. Nothing here converts labels back into codes. Every
 * caller shares the same instance.
 */
using System.Collections.Generic;

namespace WSClient
{
    /// <summary>
    /// The class has no instance members. Callers reach the table through the static Map field, so
    /// creating an instance gives access to nothing extra.
    /// </summary>
    public class MovementDictionary
    {
        /// <summary>
        /// Keys run from 1 to 74 but leave gaps: 32, 33, 38–40 and 42–46 are absent. For example,
        /// Map[32] throws KeyNotFoundException, while Map.TryGetValue(32, out label) returns false.
        /// The field is public, static and not readonly, so any code can add or remove entries or
        /// replace the whole dictionary, and every reader in the process sees the change.
        /// Dictionary does not support writes that run alongside other threads' reads, so any edit
        /// while the table is in use needs outside locking.
        /// </summary>
        public static Dictionary<int, string> Map = new Dictionary<int, string>(){
          {1, "Nueva Tarjeta"},
                {2, "Venta"},
                {3, "Carga de Puntos"},
                {4, "Carga de Créditos"},
                {5, "Beneficio directo"},
                {6, "Extensión de Fecha de Vencimiento"},
                {7, "Canje de Premios"},
                {8, "Entrega de Premio"},
                {9, "Comisión Extensión"},
                {10, "Vencimiento"},
                {11, "Puntos por referidos"},
                {12, "Transferencia de puntos"},
                {13, "Anulación de Movimiento"},
                {14, "Nueva tarjeta GIFT"},
                {15, "Ajustes Negativos"},
                {16, "Entrega de premios"},
                {17, "Descarga de créditos"},
                {18, "Descarga de créditos GIFT"},
                {19, "Bloqueo de tarjeta"},
                {20, "Desbloqueo de tarjeta"},
                {21, "Sustitucion de tarjeta"},
                {22, "Asignación de tarjeta"},
                {23, "Activación de tarjeta"},
                {24, "Puntos por actualización de información"},
                {25, "Cambio de contraseña de cliente"},
                {26, "Cambio de categoría"},
                {27, "Devolución de venta"},
                {28, "Comision MLM Carga"},
                {29, "Comision MLM Descarga"},
                {30, "Bloqueo de cliente a customer area"},
                {31, "Desbloqueo de cliente a customer area"},
                {34, "Importación de Cliente"},
                {35, "Registración de Intención"},
                {36, ""},
                {37, "Suscripción de notificaciones push"},
                {41, "Compra de Mercancia"},
                {47, "Bloquero de area cliente"},
                {48, "Desbloquero de area cliente"},
                {49, "Cambio categoria"},
                {50, "Redención"},
                {51, "Facebook: Me gusta"},
                {52, "Facebook: Me encanta"},
                {53, "Facebook: Me divierte"},
                {54, "Facebook: Me asombra"},
                {55, "Facebook: Me entristece"},
                {56, "Facebook: Me enoja"},
                {57, "Facebook: Repost"},
                {58, "Facebook: Comentar"},
                {59, "Facebook: Me gusta en la fan page"},
                {60, "Facebook: Participó en un concurso"},
                {61, "Facebook: Posteo en la fan page"},
                {62, "Facebook: Uso del hashtag"},
                {63, "Twitter: Seguir"},
                {64, "Twitter: Responder"},
                {65, "Twitter: Retweet"},
                {66, "Twitter: Fav"},
                {67, "Twitter: Uso del hashtag"},
                {68, "Instagram: Seguir"},
                {69, "Instagram: Me gusta"},
                {70, "Instagram: Comentar"},
                {71, "Instagram: Uso del hashtag"},
                {72, "Youtube: Suscribirse"},
                {73, "Youtube: Me gusta"},
                {74, "Youtube: No me gusta"},
        };
    }
}
