/*
 * Declares plain serializable data classes with public fields and no methods. They hold a pricing
 * tier, two identical id-and-name pairs, and an event's parent-event links.
 */
namespace PlayFab.PlayStreamModels
{
    [System.SerializableAttribute]
    public class IEnumerable_String
    {
    }

    [System.SerializableAttribute]
    public class PaymentOptionPerMauPriceTier
    {
        /// <summary>
        /// Nullable numbers let an absent value stay distinct from zero.
        /// </summary>
        public System.Nullable<int> LowerBoundInclusive;
        public string Name;
        public System.Nullable<PlayFab.PlayStreamModels.MetricUnit> PriceUnit;
        public System.Nullable<double> PriceUnitSize;
        public System.Nullable<double> PriceUSD;
        public string PriceUSDFormatted;
        public System.Nullable<int> UpperBoundInclusive;
    }

    [System.SerializableAttribute]
    public class NameIdentifier
    {
        public string Id;
        public string Name;
    }

    [System.SerializableAttribute]
    public class NameId
    {
        public string Id;
        public string Name;
    }

    [System.SerializableAttribute]
    public class PlayStreamEventHistory
    {
        public string ParentEventId;
        public string ParentTriggerId;
        /// <summary>
        /// A plain bool, so an unset value reads as false.
        /// </summary>
        public bool TriggeredEvents;
    }
}
