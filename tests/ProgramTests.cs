/*
 * Tests run the scatDefectDiff program's own entry point on data files and compare everything it
 * prints with the expected text. Run captures the console output. Data builds the file paths. The
 * cases cover a normal subtraction under a comma-decimal culture, the wrong argument count, and a
 * missing first or second file, which counts as all zeros.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

namespace scatDefectDiff.Tests
{
	public class ProgramTests
	{
		const string Header =
			"# Defect density (atoms/cm^3)\n" +
			"#   = implantation fluence (Ex. 1E14 atoms/cm^2) * atoms/cm\n" +
			"# Defect Ratio                   \n" +
			"#   = DefectDensity * Fluence/Atomic density\n";
		const string Columns = "# Depth (um) ,  Defect ratio (1.0:100%), atoms/cm^3, displaced target atoms\n";

		static string Data(string name)
		{
			// Fixtures are looked up in a data folder beside the test binaries, not relative to
			// the working directory.
			return Path.Combine(AppContext.BaseDirectory, "data", name);
		}

		// Runs the program's own entry point and returns what it printed.
		static string Run(params string[] args)
		{
			// Console.Out is shared by the whole process, so it is restored in finally even if the
			// entry point throws.
			TextWriter console = Console.Out;
			// Like the console, it formats in the culture current at each write.
			StringWriter output = new StringWriter((IFormatProvider)null);
			Console.SetOut(output);
			try {
				// Args is wrapped in an object array so that the string array binds as Main's
				// single parameter; exceptions from Main arrive wrapped in
				// TargetInvocationException.
				Assembly.Load("scatDefectDiff").EntryPoint.Invoke(null, new object[] { args });
			} finally {
				Console.SetOut(console);
			}
			return output.ToString();
		}

		// Run under a culture that writes ',' decimals: the files still use '.'.
		[Fact]
		public void PrintsFirstMinusSecond()
		{
			CultureInfo system = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			string output;
			try {
				output = Run(Data("first.txt"), Data("second.txt"));
			} finally {
				// Restoring the culture keeps later tests on the system culture.
				CultureInfo.CurrentCulture = system;
			}
			// Together with the missing-first case, which shows second.txt at 1e14 fluence, this
			// implies that first.txt holds 4e14.
			Assert.Equal(
				"#    3.00000e+014 : Total Fluence (ions/cm^2)\n" +
				"#    1.00000e+006 : Number of displaced atoms\n" +
				Header +
				"#  14    15.000 : Z-number, Displacement Energy (eV)\n" +
				"#      0.800 : Coef. of defect generation\n" +
				"#     4.994e+022 : Atomic density(atoms/cm3)\n" +
				Columns +
				"1.00000e-002   2.50000e-001   1.50000e+021   2.00000e+005\n" +
				"2.00000e-002   1.25000e-001   7.50000e+020   3.00000e+005\n",
				output);
		}

		[Fact]
		public void WrongNumberOfArgumentsIsRefused()
		{
			Assert.Equal("Please input two defect files.\n", Run(Data("first.txt")));
		}

		[Fact]
		public void MissingFirstFileCountsAsZeros()
		{
			string missing = Data("none.txt");
			Assert.Equal(
				missing + " does not exists.\n" +
				"#    -1.00000e+014 : Total Fluence (ions/cm^2)\n" +
				"#    -2.00000e+005 : Number of displaced atoms\n" +
				Header +
				"#  0    0.000 : Z-number, Displacement Energy (eV)\n" +
				"#      0.000 : Coef. of defect generation\n" +
				"#     0.000e+000 : Atomic density(atoms/cm3)\n" +
				Columns,
				Run(missing, Data("second.txt")));
		}

		[Fact]
		public void MissingSecondFileCountsAsZeros()
		{
			string missing = Data("none.txt");
			// Subtracting zeros must reproduce first.txt exactly, header lines included.
			Assert.Equal(missing + " does not exists.\n" + File.ReadAllText(Data("first.txt")), Run(Data("first.txt"), missing));
		}
	}
}
