/*
 * Orders DataGridView rows by the whole number in their first cell, so that a row sort is numeric
 * rather than textual.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PipeConnectOperation
{
	internal class RowNumberComparer : IComparer
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int Compare(object o, object s)
		{
			DataGridViewRow dataGridViewRow = (DataGridViewRow)o;
			DataGridViewRow dataGridViewRow2 = (DataGridViewRow)s;
			int firstNumber = 0;
			// A blank or non-numeric first cell fails TryParse and counts as 0. For example, "9"
			// sorts before "10", which is the opposite of string order.
			int.TryParse(Convert.ToString(dataGridViewRow.Cells[0].Value), out firstNumber);
			int secondNumber = 0;
			int.TryParse(Convert.ToString(dataGridViewRow2.Cells[0].Value), out secondNumber);
			// CompareTo avoids the overflow that subtracting secondNumber from firstNumber could cause.
			return firstNumber.CompareTo(secondNumber);
		}
	}
}
