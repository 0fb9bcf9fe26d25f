/*
 * Geographic levels ESTADO, MUNICIPIO and COLONIA, numbered 1, 2 and 3 in that order.
 */
namespace WSClient.Model.Enum
{
    public enum GeoLevelID
    {
        ESTADO = 1,
        MUNICIPIO = 2,
        COLONIA = 3
    }
}
