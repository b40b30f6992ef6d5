/*
 * Reads two defect-profile text files named on the command line and prints the first minus the
 * second to the console, in the same layout it reads, so the output can itself be read back as
 * input. Each file has a fixed header: fluence and displaced-atom totals, four skipped text lines,
 * then Z-number with displacement energy, coefficient and atomic density. A depth table follows.
 * Header totals and table columns are subtracted; Z-number, energy, coefficient and density come
 * from the first file only. The two files are parsed by two copies of the same code, so a format
 * change must be made in both.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;


namespace scatDefectDiff
{
	class Program
	{
		static void Main(string[] args)
		{
			// Any count other than two paths prints a message and exits with no output.
			if (args.Length != 2) {
				Console.Write("Please input two defect files.\n");
				return;
			}

			// Numbers are read and written with '.' as the decimal separator, whatever the system's culture.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

			// Header values start at zero, so if a file is missing its values stay zero in the
			// subtraction.
			double fluence1 = 0.0;
			double disp_targetAtoms1 = 0.0;
			int Znumber1 = 0;
			double Ed1 = 0.0;
			double cof1 = 0.0;
			double atomicDensity1 = 0.0;

			List<double> depth1 = new List<double>();
			List<double> defectRatio1 = new List<double>();
			List<double> defectStatic1 = new List<double>();
			List<double> totalStatic1 = new List<double>();

			if (File.Exists(args[0]) == true) {
				using (StreamReader srDefect1 = new StreamReader(args[0])) {
					char[] delimiterChars = { ' ', ',' };

					// Lines split on spaces and commas, as in the printed header "#
					// 1.00000e+014 : Total Fluence", where "#" is token 0 and the number is token
					// 1; Convert throws if that token is not a number.
					string[] strs = srDefect1.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					fluence1 = Convert.ToDouble(strs[1]);

					strs = srDefect1.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					disp_targetAtoms1 = Convert.ToDouble(strs[1]);

					// These four lines match the four defect density and defect ratio text lines
					// written in the output header.
					srDefect1.ReadLine();
					srDefect1.ReadLine();
					srDefect1.ReadLine();
					srDefect1.ReadLine();

					// For a line like "#  14    21.000 : Z-number, ...", token 1 gives 14 and
					// token 2 gives 21.000.
					strs = srDefect1.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					Znumber1 = Convert.ToInt32(strs[1]);
					Ed1 = Convert.ToDouble(strs[2]);

					strs = srDefect1.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					cof1 = Convert.ToDouble(strs[1]);

					strs = srDefect1.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					atomicDensity1 = Convert.ToDouble(strs[1]);

					// Skips the column heading line; every line after it, blank lines aside, must hold
					// at least four numbers.
					srDefect1.ReadLine();
					string line;
					// ReadLine returns null at end of file, which ends the table.
					while ((line = srDefect1.ReadLine()) != null) {
						strs = line.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
						if (strs.Length == 0) {
							continue;
						}
						// The four lists stay the same length because each non-blank row adds to
						// all of them.
						depth1.Add(Convert.ToDouble(strs[0]));
						defectRatio1.Add(Convert.ToDouble(strs[1]));
						defectStatic1.Add(Convert.ToDouble(strs[2]));
						totalStatic1.Add(Convert.ToDouble(strs[3]));
					}
					srDefect1.Close();
				}
			} else {
				// A missing file only prints this message; the program still writes a header, and
				// the table is empty if the first file is missing.
				Console.Write(args[0] + " does not exists.\n");
			}

			double fluence2 = 0.0;
			double disp_targetAtoms2 = 0.0;
			int Znumber2 = 0;
			double Ed2 = 0.0;
			double cof2 = 0.0;
			double atomicDensity2 = 0.0;

			List<double> depth2 = new List<double>();
			List<double> defectRatio2 = new List<double>();
			List<double> defectStatic2 = new List<double>();
			List<double> totalStatic2 = new List<double>();

			if (File.Exists(args[1]) == true) {
				// Same layout and parsing as the first file.
				using (StreamReader srDefect2 = new StreamReader(args[1])) {
					char[] delimiterChars = { ' ', ',' };

					string[] strs = srDefect2.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					fluence2 = Convert.ToDouble(strs[1]);

					strs = srDefect2.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					disp_targetAtoms2 = Convert.ToDouble(strs[1]);

					srDefect2.ReadLine();
					srDefect2.ReadLine();
					srDefect2.ReadLine();
					srDefect2.ReadLine();

					strs = srDefect2.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					Znumber2 = Convert.ToInt32(strs[1]);
					Ed2 = Convert.ToDouble(strs[2]);

					strs = srDefect2.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					cof2 = Convert.ToDouble(strs[1]);

					strs = srDefect2.ReadLine().Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
					atomicDensity2 = Convert.ToDouble(strs[1]);

					srDefect2.ReadLine();
					string line;
					while ((line = srDefect2.ReadLine()) != null) {
						strs = line.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
						if (strs.Length == 0) {
							continue;
						}
						depth2.Add(Convert.ToDouble(strs[0]));
						defectRatio2.Add(Convert.ToDouble(strs[1]));
						defectStatic2.Add(Convert.ToDouble(strs[2]));
						totalStatic2.Add(Convert.ToDouble(strs[3]));
					}
					srDefect2.Close();
				}
			} else {
				Console.Write(args[1] + " does not exists.\n");
			}

			// Each total is first file minus second file.
			Console.Write("#    {0:e5} : Total Fluence (ions/cm^2)\n", fluence1 - fluence2);
			Console.Write("#    {0:e5} : Number of displaced atoms\n", disp_targetAtoms1 - disp_targetAtoms2);
			Console.Write("# Defect density (atoms/cm^3)\n");
			Console.Write("#   = implantation fluence (Ex. 1E14 atoms/cm^2) * atoms/cm\n");
			Console.Write("# Defect Ratio                   \n");
			Console.Write("#   = DefectDensity * Fluence/Atomic density\n");
			// These values are printed from the first file only; the second file's values are read
			// but not compared.
			Console.Write("#  {0}    {1:f3} : Z-number, Displacement Energy (eV)\n", Znumber1, Ed1);
			Console.Write("#      {0:f3} : Coef. of defect generation\n", cof1);
			Console.Write("#     {0:e3} : Atomic density(atoms/cm3)\n", atomicDensity1);

			Console.Write("# Depth (um) ,  Defect ratio (1.0:100%), atoms/cm^3, displaced target atoms\n");
			// Rows missing from the second file count as zeros.
			while (defectRatio2.Count < depth1.Count) {
				// With 100 rows in the first file and 80 in the second, rows 80 to 99 get zeros,
				// so they print the first file's values unchanged.
				defectRatio2.Add(0.0);
				defectStatic2.Add(0.0);
				totalStatic2.Add(0.0);
			}
			for (int i = 0; i < depth1.Count; i++) {
				// Rows are paired by index only, so depth comes from the first file and both files
				// must list the same depths in the same order; extra rows in the second file are
				// ignored.
				Console.Write("{0:e5}   {1:e5}   {2:e5}   {3:e5}\n", depth1[i], defectRatio1[i] - defectRatio2[i], defectStatic1[i] - defectStatic2[i], totalStatic1[i] - totalStatic2[i]);
			}
		}
	}
}
