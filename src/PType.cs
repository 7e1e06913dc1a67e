/// <summary>
/// Classifies purchasable products as consumable, non-consumable or subscription.
/// </summary>
public enum PType { Consumable, NonConsumable, Subscription }
