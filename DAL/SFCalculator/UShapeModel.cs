/*
 * Models a footprint of left, middle and right sections, each with its own story count, and sums
 * their floor areas. widthC is the overall width, and the middle section's width is what remains
 * after widthA and widthB. lengthA and lengthB are alternative entries for the outer sections'
 * length. The middle's length is either lengthD directly or the outer length minus lengthC.
 * Setters clear a conflicting value to keep these entries exclusive and raise notifications for
 * cleared values, themselves and totalFootage; the constructor bypasses both.
 */
using System.ComponentModel;

namespace DAL.SFCalculator
{
	public class UShapeModel : IShapeModel, INotifyPropertyChanged
	{
		private double _widthA;
		private double _lengthA;
		private double _widthB;
		private double _lengthB;
		private double _widthC;
		private double _lengthC;
		private double _widthD;
		private double _lengthD;
		private double _storiesA;
		private double _storiesB;
		private double _storiesC;
		private string _leftDescrip;
		private string _midDescrip;
		private string _rightDescrip;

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
					// A new widthA or widthB clears widthC only when all three widths end up
					// nonzero.
					if (this._widthA != 0 && this._widthB != 0 && this._widthC != 0)
					{
						this._widthC = 0;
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
					// lengthA and lengthB clear each other, so the outer length comes from a
					// single entry.
					if (this._lengthA != 0 && this._lengthB != 0)
					{
						this._lengthB = 0;
						this.OnPropertyChanged("lengthB");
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
					if (this._widthA != 0 && this._widthB != 0 && this._widthC != 0)
					{
						this._widthC = 0;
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
					if (this._lengthA != 0 && this._lengthB != 0)
					{
						this._lengthA = 0;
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
					// A nonzero widthC clears widthA when widthA is nonzero, otherwise widthB; in
					// the widthB case the notification is raised even if widthB already held zero.
					if (this._widthC != 0)
					{
						if (this._widthA == 0)
						{
							this._widthB = 0;
							this.OnPropertyChanged("widthB");
						}
						else
						{
							this._widthA = 0;
							this.OnPropertyChanged("widthA");
						}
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
					// Any nonzero lengthC clears lengthD, and lengthD's setter does the reverse,
					// so the middle length comes from one of them; the notification for the
					// cleared value goes out even if it was already zero.
					if (this._lengthC != 0)
					{
						this._lengthD = 0;
						this.OnPropertyChanged("lengthD");
					}
					this.OnPropertyChanged("lengthC");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double widthD
		{
			get
			{
				return this._widthD;
			}
			set
			{
				if (value != this._widthD)
				{
					this._widthD = value;
					this.OnPropertyChanged("widthD");
					this.OnPropertyChanged("totalFootage");
				}
			}
		}

		public double lengthD
		{
			get
			{
				return this._lengthD;
			}
			set
			{
				if (value != this._lengthD)
				{
					this._lengthD = value;
					if (this._lengthD != 0)
					{
						this._lengthC = 0;
						this.OnPropertyChanged("lengthC");
					}
					this.OnPropertyChanged("lengthD");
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

		public double storiesC
		{
			get
			{
				return this._storiesC;
			}
			set
			{
				if (value != this._storiesC)
				{
					this._storiesC = value;
					this.OnPropertyChanged("storiesC");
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

		public string midDescrip
		{
			get
			{
				return this._midDescrip;
			}
			set
			{
				if (value != this._midDescrip)
				{
					this._midDescrip = value;
					this.OnPropertyChanged("midDescrip");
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

		public UShapeModel(double tmeasure1, double tmeasure2, double tmeasure3, double tmeasure4, double tmeasure5, double tmeasure6, double tmeasure7, double tStories1, double tStories2, double tStories3, string lDesc, string mDesc, string rDesc)
		{
			// The seven measurements map in order to widthA, lengthA, widthB, lengthB, widthC,
			// lengthC and lengthD; widthD is not set here and starts at zero.
			_widthA = tmeasure1;
			_lengthA = tmeasure2;
			_widthB = tmeasure3;
			_lengthB = tmeasure4;
			_widthC = tmeasure5;
			_lengthC = tmeasure6;
			_lengthD = tmeasure7;
			_storiesA = tStories1;
			_storiesB = tStories2;
			_storiesC = tStories3;
			_leftDescrip = lDesc;
			_midDescrip = mDesc;
			_rightDescrip = rDesc;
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

		public override double CalcArea()
		{
			// Example with widthA 10, widthB 10, widthC 40, lengthA 30, lengthC 20, other lengths
			// 0 and one story each: each outer section is 10*30 = 300, the middle is (40-10-10) *
			// (30-20) = 200, total 800. A nonzero lengthD would replace the 10 as the middle
			// length.
			var m1Length = this._lengthA == 0.0 ? this._lengthB : this._lengthA;
			var m1Width = this._widthA;
			var m2Width = this._widthC - this._widthA - this._widthB;
			double m2Length;
			if (this._lengthD == 0.0)
			{
				// The middle length is the outer length, lengthB first and then lengthA, minus
				// lengthC.
				var right = this._lengthB == 0.0 ? this._lengthA : this._lengthB;
				var middle  = this._lengthD == 0.0 ? this._lengthC : this._lengthC;
				m2Length = right - middle;
			}
			else
			{
				m2Length = this._lengthD;
			}
			var m3Width = this._widthB;
			var m3Length = this._lengthB == 0.0 ? this._lengthA : this._lengthB;
			return m1Width * m1Length * this._storiesA + m2Width * m2Length * this._storiesB + m3Width * m3Length * this._storiesC;
		}
	}
}
