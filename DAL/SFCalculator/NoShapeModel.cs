/*
 * Holds a single total square footage entered directly, with no dimensions; CalcArea returns it,
 * and the setter notifies subscribers only when the value changes.
 */
using System.ComponentModel;

namespace DAL.SFCalculator
{
	public class NoShapeModel : IShapeModel, INotifyPropertyChanged
	{
		private double _totalSqrFootage;

		public double totalSqrFootage
		{
			get
			{
				return this._totalSqrFootage;
			}
			set
			{
				if (value != this._totalSqrFootage)
				{
					this._totalSqrFootage = value;
					this.OnPropertyChanged("totalSqrFootage");
				}
			}
		}

		public override double CalcArea()
		{
			return this._totalSqrFootage;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string property)
		{
			if (this.PropertyChanged != null)
			{
				this.CalcArea();
				this.PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}

		//Constructor

		public NoShapeModel(double total)
		{
			// The constructor sets the total without raising a notification.
			_totalSqrFootage = total;
		}
	}
}
