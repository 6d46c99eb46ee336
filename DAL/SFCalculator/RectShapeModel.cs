/*
 * Models a single rectangle whose area is width times length times stories, exposed through
 * totalFootage for data binding. Each dimension setter notifies its own name and totalFootage only
 * when the value actually changes; the description setter notifies only its own name. The
 * constructor stores values without notifications.
 */
using System;
using System.ComponentModel;

namespace DAL.SFCalculator
{
	public class RectShapeModel : IShapeModel, INotifyPropertyChanged
	{
		private double _widthA;
		private double _lengthA;
		private double _storiesA;
		private String _leftDescrip;
		public bool widthA_isReadOnly;

		public double totalFootage => CalcArea();

		public double widthA
		{
			get
			{
				return this._widthA;
			}
			set
			{
				if (value != this._widthA)
				{
					this._widthA = value;
					this.OnPropertyChanged("widthA");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double lengthA
		{
			get
			{
				return this._lengthA;
			}
			set
			{
				if (value != this._lengthA)
				{
					this._lengthA = value;
					this.OnPropertyChanged("lengthA");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double storiesA
		{
			get
			{
				return this._storiesA;
			}
			set
			{
				if (value != this._storiesA)
				{
					this._storiesA = value;
					this.OnPropertyChanged("storiesA");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public string leftDescrip
		{
			get
			{
				return this._leftDescrip;
			}
			set
			{
				if(value != this._leftDescrip)
				{
					this._leftDescrip = value;
					this.OnPropertyChanged("leftDescrip");
				}
			}
		}



		//Constructor
		public RectShapeModel(double tmeasure1, double tmeasure2, double tStories1, string desc)
		{
			// Arguments map in order to widthA, lengthA, storiesA and the description.
			_widthA = tmeasure1;
			_lengthA = tmeasure2;
			_storiesA = tStories1;
			_leftDescrip = desc;
		}

		#region Methods

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(String property)
		{
			if (this.PropertyChanged != null)
			{
				this.CalcArea();
				PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}


		#endregion

		#region Overrides

		public override double CalcArea()
		{
			double result = 0;
			// Example: 10 by 20 with 2 stories gives 400; any zero dimension or story count yields
			// 0.
			result = _widthA * _lengthA * _storiesA;
			return result;
		}

		#endregion

	}
}
