/*
 * Base for shape models: an id plus an abstract area calculation.
 */
using System;

namespace DAL.SFCalculator
{
	public abstract class IShapeModel
	{
		public Guid id { get; set; }
		public abstract double CalcArea();
	}
}
