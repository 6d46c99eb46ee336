/*
 * Models a footprint of two rectangular wings, each with its own story count, and reports their
 * combined floor area. Three widths and three lengths can be entered. When all three in a group
 * are nonzero, the setters zero one of them, and CalcArea rebuilds a zeroed wing measure from the
 * other two. Each measurement setter notifies any value it cleared, itself and totalFootage, so
 * bound views re-read the area. The constructor assigns fields directly, so neither the clearing
 * rule nor notifications apply to initial values.
 */
using System.ComponentModel;

namespace DAL.SFCalculator
{
	public class LShapeModel : IShapeModel, INotifyPropertyChanged
	{
		private double _widthA;
		private double _lengthA;
		private double _widthB;
		private double _lengthB;
		private double _widthC;
		private double _lengthC;
		private double _storiesA;
		private double _storiesB;
		private string _leftDescrip;
		private string _rightDescrip;

		/// <summary>
		/// Computed on every read rather than stored; setters raise a notification under this name
		/// so bindings refresh it.
		/// </summary>
		public double totalFootage => this.CalcArea();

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
					// With all three widths nonzero, widthC is dropped so the calculation uses
					// widthA and widthB directly; widthC's notification goes out before widthA's.
					if (this._widthA != 0.0 && this._widthC != 0.0 && this._widthB != 0.0)
					{
						this._widthC = 0.0;
						this.OnPropertyChanged("widthC");
					}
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
					if (this._lengthA != 0.0 && this._lengthB != 0.0 && this._lengthC != 0.0)
					{
						this._lengthC = 0.0;
						this.OnPropertyChanged("lengthC");
					}
					this.OnPropertyChanged("lengthA");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double widthB
		{
			get
			{
				return this._widthB;
			}
			set
			{
				if (value != this._widthB)
				{
					this._widthB = value;
					if (this._widthA != 0.0 && this._widthC != 0.0 && this._widthB != 0.0)
					{
						this._widthC = 0.0;
						this.OnPropertyChanged("widthC");
					}
					this.OnPropertyChanged("widthB");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double lengthB
		{
			get
			{
				return this._lengthB;
			}
			set
			{
				if (value != this._lengthB)
				{
					this._lengthB = value;
					// Unlike lengthA's setter, a new lengthB drops lengthA rather than lengthC
					// when all three lengths are nonzero.
					if (this._lengthA != 0.0 && this._lengthB != 0.0 && this._lengthC != 0.0)
					{
						this._lengthA = 0.0;
						this.OnPropertyChanged("lengthA");
					}
					this.OnPropertyChanged("lengthB");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double widthC
		{
			get
			{
				return this._widthC;
			}
			set
			{
				if (value != this._widthC)
				{
					this._widthC = value;
					// Setting widthC drops widthB, so the second wing's width is then taken as
					// widthC minus widthA.
					if (this._widthA != 0.0 && this._widthC != 0.0 && this._widthB != 0.0)
					{
						this._widthB = 0.0;
						this.OnPropertyChanged("widthB");
					}
					this.OnPropertyChanged("widthC");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double lengthC
		{
			get
			{
				return this._lengthC;
			}
			set
			{
				if (value != this._lengthC)
				{
					this._lengthC = value;
					if (this._lengthA != 0.0 && this._lengthB != 0.0 && this._lengthC != 0.0)
					{
						this._lengthA = 0.0;
						this.OnPropertyChanged("lengthA");
					}
					this.OnPropertyChanged("lengthC");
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

		public double storiesB
		{
			get
			{
				return this._storiesB;
			}
			set
			{
				if (value != this._storiesB)
				{
					this._storiesB = value;
					this.OnPropertyChanged("storiesB");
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
				if (value != this._leftDescrip)
				{
					this._leftDescrip = value;
					this.OnPropertyChanged("leftDescrip");
				}
			}
		}

		public string rightDescrip
		{
			get
			{
				return this._rightDescrip;
			}
			set
			{
				if (value != this._rightDescrip)
				{
					this._rightDescrip = value;
					this.OnPropertyChanged("rightDescrip");
				}
			}
		}

		//Constructor

		public LShapeModel(double tmeasure1, double tmeasure2, double tmeasure3, double tmeasure6, double tmeasure4,
			double tmeasure5, double tStories1, double tStories2, string lDesc, string rDesc)
		{
			// Arguments are stored by position, not by their numeric suffix: the fourth becomes
			// lengthB, the fifth widthC and the sixth lengthC.
			_widthA = tmeasure1;
			_lengthA = tmeasure2;
			_widthB = tmeasure3;
			_lengthB = tmeasure6;
			_widthC = tmeasure4;
			_lengthC = tmeasure5;
			_storiesA = tStories1;
			_storiesB = tStories2;
			_leftDescrip = lDesc;
			_rightDescrip = rDesc;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string property)
		{
			// Notifications are skipped entirely while nobody is subscribed.
			if (this.PropertyChanged != null)
			{
				this.CalcArea();
				this.PropertyChanged(this, new PropertyChangedEventArgs(property));
			}
		}

		public override double CalcArea()
		{
			// Each wing uses its own measure when nonzero, else derives it: xLength falls back to
			// lengthB plus lengthC, xWidth to widthC minus widthB, yWidth to widthC minus widthA,
			// yLength to lengthA minus lengthC. Example: widthA 10, widthB 20, lengthA 30, lengthB
			// 15, widthC and lengthC 0, storiesA 1, storiesB 2 gives 30*10*1 + 20*15*2 = 900.
			var xLength = this._lengthA == 0.0 ? this._lengthB + this._lengthC : this._lengthA;
			var xWidth = this._widthA == 0.0 ? this._widthC - this.widthB : this._widthA;
			var yWidth = this._widthB == 0.0 ? this._widthC - this._widthA : this._widthB;
			var yLength = this._lengthB == 0.0 ? this._lengthA - this.lengthC : this._lengthB;
			return xLength * xWidth * this._storiesA + yWidth * yLength * this._storiesB;
		}
	}
}
