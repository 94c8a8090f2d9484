namespace Valbezo
{
	/// <summary>
	/// A quantity promo that multiplies what is given, such as "2 for 1".
	/// </summary>
	public class MultiplierQuantityPromo : QuantityPromo
	{
		int _factor;

		public MultiplierQuantityPromo(PromoPeriod activationPeriod, int factor) : base(activationPeriod)
		{
			_factor = factor;
		}

		public override int ApplyPromo(int baseValue)
		{
			return baseValue * _factor;
		}
	}
}
