using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.SteelConnections.ASIFC
{
    public static class ConverterUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The objects of the document's current database to export: the physical steel objects, and
        /// the others (joints and the like) too when includeNonPhysical is set.
        /// </summary>
        public static IEnumerable<ObjectId> GetAllRelevantASElements(Document document, bool includeNonPhysical)
        {
            return document.CurrentDatabase.Objects
                .Where(xx => includeNonPhysical || xx.IsPhysical)
                .Select(xx => xx.ObjectId);
        }

        /// <summary>
        /// True when the value lies in [low, high), within the tolerance.
        /// </summary>
        public static bool Between(double value, double low, double high)
        {
            return value > low - Tolerance && value < high - Tolerance;
        }

        public static bool IsZero(double value)
        {
            return Math.Abs(value) < Tolerance;
        }
    }
}
