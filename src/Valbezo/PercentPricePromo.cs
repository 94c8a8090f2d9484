namespace Valbezo
{
	/// <summary>
	/// A price promo that takes a percentage off the price.
	/// </summary>
	public class PercentPricePromo : PricePromo
	{
		int _percentOff;

		public PercentPricePromo(PromoPeriod activationPeriod, int percentOff) : base(activationPeriod)
		{
			_percentOff = percentOff;
		}

		public override int ApplyPromo(int baseValue)
		{
			return baseValue * (100 - _percentOff) / 100;
		}
	}
}
