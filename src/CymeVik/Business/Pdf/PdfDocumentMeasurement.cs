/*
 * Converts a length such as "0.5\"", "1.2cm", "10mm", "2in" or "12pt" into whole PDF points, and
 * checks that such a string parses before it is used. Whitespace is stripped, the first
 * number-and-unit pair found is read, and the number is multiplied by the points per unit.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Pdf
{
    public class PdfDocumentMeasurement
    {
        public const double PointsInCentimeter = 28.3464567;
        public const double PointsInInch = 72.0;

        public string Measurement { get; set; }
        public int Points { get { return GetPoints(); } }

        /// <summary>
        /// The lazy number group followed by a required unit reads "12 mm" as 12 and mm once
        /// whitespace is removed, while "12px" has no match and leaves both groups empty.
        /// </summary>
        private const string MeasurementRegex = @"(?<1>[0-9.]*?)(?<2>\""|in|cm|mm|pt)";

        public PdfDocumentMeasurement(string measurement)
        {
            Measurement = measurement;
        }

        public PdfDocumentMeasurement(int points)
        {
            Measurement = points + "pt";
        }

        public static List<ValidationMessage> Validate(string measurement, string fieldName)
        {
            measurement = StringUtils.RemoveAllWhitespace(measurement);
            Match match = Regex.Match(measurement, MeasurementRegex, RegexOptions.IgnoreCase);
            string number = match.Groups[1].Value;
            string uom = match.Groups[2].Value.ToLower();

            List<ValidationMessage> errors = new List<ValidationMessage>();
            double value;

            // A missing unit, or a number such as "1.2.3", reports InvalidReportMeasurement with
            // the field name and the number text.
            if (string.IsNullOrEmpty(uom) || !double.TryParse(number, out value))
            {
                errors.Add(new ValidationMessage("InvalidReportMeasurement", fieldName, number));
            }            

            return errors;
        }

        private int GetPoints()
        {
            Match match = Regex.Match(StringUtils.RemoveAllWhitespace(Measurement), MeasurementRegex, RegexOptions.IgnoreCase);
            string number = match.Groups[1].Value;
            string uom = match.Groups[2].Value.ToLower();
            double multiplier = GetPointMultiplier(uom);

            // For "1cm" this gives 28.3464567, rounded to 28. Without a match the number is empty
            // and float.Parse throws FormatException.
            return (int)System.Math.Round(float.Parse(number) * multiplier);
        }

        private double GetPointMultiplier(string unitOfMeasure)
        {
            double result = 0;

            switch (unitOfMeasure)
            {
                case "pt":
                    result = 1.0;
                    break;
                case "\"":
                case "in":
                    result = PointsInInch;
                    break;
                case "mm":
                    // One tenth of PointsInCentimeter.
                    result = 2.83464567;
                    break;
                case "cm":
                    result = PointsInCentimeter;
                    break;
            }

            return result;
        }
    }
}
