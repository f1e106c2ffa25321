/*
 * Tests assorted report and reward behaviour: dollar-to-point conversion, which medications are
 * current on a day, conditional style expansion, encounter offsets and the ordering of missing
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports.Plugins;
using CymeVik.Business.Rewards;
using CymeVik.Common.Core.Enums;
using Xunit;
using Projects = CymeVik.Business.Projects.ReportTemplates;

namespace CymeVik.Tests.Business
{
    public class ReportAndRewardTests
    {
        [Fact]
        public void AnExactDollarAmountGivesTheExactNumberOfPoints()
        {
            // 1.10 has no exact binary double form, so 100 times 1.10 is not exactly 110 in double
            // arithmetic; the expected count is still 110.
            Assert.Equal(110, RewardUtils.ConvertDollarsToPoints(100, 1.10));
        }

        [Fact]
        public void AMedicationStartedInTheMorningIsCurrentOnItsStartDay()
        {
            var start = new DateTime(2020, 3, 5, 9, 30, 0);
            var medications = new MedicationCollection(new ArrayList { new Medication("A", "a", "", "", start, null, 1, "mg", 1, null, "") });

            // The medication started at 9:30 and is checked at 15:00 the same day, so it counts.
            Assert.Equal(1, medications.MedicationsAsOf(new DateTime(2020, 3, 5, 15, 0, 0)).Count);
        }

        [Fact]
        public void AConditionWithAGreaterThanSignKeepsTheWholeElement()
        {
            var template = "<span data-conditions='[{\"condition\":\"2 > 1\",\"color\":\"red\",\"visible\":true}]'>x</span>";

            // The greater-than sign inside the attribute must not end the element: the condition
            // is emitted whole, and the text x stays as literal output.
            var script = new ConditionalReportTemplatePluginExpander().Expand(template);

            Assert.Contains("if (2 > 1) { style += ';color: red;'; }", script);
            Assert.Contains("%>x<%", script);
        }

        [Fact]
        public void AnOffsetFromADateNotInTheCollectionGivesTheEmptyEncounter()
        {
            var projectsEncounters = new Projects.EncounterCollection(new ArrayList { new Projects.Encounter(new DateTime(2020, 3, 1), true, true, new Hashtable()) });
            var encounters = new EncounterCollection(new ArrayList { new Encounter(new DateTime(2020, 3, 1), true, IntervalType.Fixed, new Dictionary<int, ReportVariable>()) });

            // Assert.Same checks that each collection hands back its own shared empty encounter
            // object, not a copy.
            Assert.Same(Projects.Encounter.NULL, projectsEncounters.Offset(new DateTime(2020, 3, 4), 1));
            Assert.Same(Encounter.Null, encounters.Offset(new DateTime(2020, 3, 4), 1));
        }

        [Fact]
        public void ANumericValueFlaggedMissingSortsBeforeAnEnteredValue()
        {
            var missing = new Projects.VariableValue(VariableType.Numeric, "weight", "-99", true, true);

            // CompareTo returns -1, so the value flagged missing sorts before the entered 5.
            Assert.Equal(-1, missing.CompareTo(new Projects.VariableValue(VariableType.Numeric, "weight", "5", false, true)));
        }
    }
}
