/*
 * An integer Flags value with a separate IsEnabled not computed from it.
 */
using System;
namespace WSClient.Model
{
    public class Flag
    {
        public int Flags { get; set; }
        public bool IsEnabled { get; set; }
    }
}
