// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Plumbing, more): the network of piping systems.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Plumbing
{
	public partial class PipingSystem
	{
		/// <summary>The elements of the system (pipes, fittings and fixtures).</summary>
		public ElementSet PipingNetwork => Elements;
	}
}
