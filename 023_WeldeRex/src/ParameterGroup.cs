/*
 * Lists the groups a parameter can belong to, from Common through Energy.
 */
using System.IO;
using System.Data.Common;
using System.Security.Cryptography;
using IOPath = System.IO.Path;
using System.Windows.Forms;

namespace WeldeRex
{
	public enum ParameterGroup
	{
        Common,
        Structural,
        HVAC,
        Electrical,
        Piping,
        Energy
	}
}
