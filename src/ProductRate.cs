/// <summary>
/// Price rates for products, from the original down to half price.
/// </summary>
public enum ProductRate { original, per90, per80, per70, HalfPrice }
