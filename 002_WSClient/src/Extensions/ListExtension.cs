using System.Collections.Generic;

namespace WSClient.Extensions
{
    /// <summary>
    /// Extensiones para Lists (Colecciones que se pueden modificar)
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// Añade los elementos de una coleccion ilimitada a una coleccion.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">Colección (ilimitado) donde se añaden los nuevos elementos</param>
        /// <param name="addSource">Colección ilimitada de la cual se extraen los elementos a añadir</param>
        /// <returns>Colección con los nuevos elementos</returns>
        public static ICollection<T> AddRange<T>(this ICollection<T> source, IEnumerable<T> addSource)
        {
            // Adds items one at a time in enumeration order; duplicates are kept.
            foreach(var item in addSource)
            {
                source.Add(item);
            }
            // Returns the same collection instance, which is modified in place, so calls can be
            // chained.
            return source;
        }
    }
}
