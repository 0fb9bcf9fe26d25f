/*
 * Describes a dynamic field tied to a CampaignId, with its Flags, ordered Options and a Type
 * giving data type and length. The nested objects and the list stay null until assigned.
 */
using System.Collections.Generic;

namespace WSClient.Model
{
	public class DynamicField
    {
        public long Id { get; set; }
        public long CampaignId { get; set; }
        public string Name { get; set; }
        public Flags Flags { get; set; }
        public short Order { get; set; }
        public List<Option> Options { get; set; }
        public int Representation { get; set; }
        /// <summary>
        /// Type here resolves to the class declared below in this namespace, not to System.Type.
        /// </summary>
        public Type Type { get; set; }
    }

    public class Flags
    {
        public int FlagsID { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsMandatory { get; set; }
        public bool IsVisible { get; set; }
        public bool ChargePoints { get; set; }
    }

    public class Option
    {
        /// <summary>
        /// Option.Id is a string, unlike the long Id of DynamicField.
        /// </summary>
        public string Id { get; set; }
        public string Value { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class Type
    {
        public long Id { get; set; }
        public short DataType { get; set; }
        public int Length { get; set; }
    }
}
