/*
 * Runs RunCalulations on assessment models built from one residential baseline, then checks the
 * costs, element shares, damage percentage and verdict that the engine writes back. Each test
 * copies the baseline from Residential and changes only the inputs under test. A change to the
 * baseline numbers or its lookup ids therefore moves the expected values of every test.
 */
using System.Collections.Generic;
using System.Linq;
using CalculationEngine;
using CalculationEngine.Models;
using Xunit;

namespace garvoBex.Tests
{
    public class CalculationTests
    {
        // a residential assessment as the assessment screen fills it: lookup ids of the database
        private static DataInputOutputModel Residential()
        {
            return new DataInputOutputModel
            {
                StructureTypeID = 1,
                BaseCostPerSqFt = 100m,
                SquareFeet = 1500m,
                GeographicAdjustment = 1.1m,
                DepreciationPercentage = 20m,
                ValueOfBuildingID = 390,
                CostOfRepairsID = 393,
                ResidentialData = new ResidentialData { ResidenceID = 93, FoundationID = 33, SuperstructureID = 48, RoofCoveringID = 40, ExteriorFinishID = 25, HvacID = 35, StoryID = 44 },
                CommercialData = new CommercialData(),
                CostAdjustments = new List<CostAdjustment> { new CostAdjustment { CostAdjustmentLookupID = 63, Quantity = 2, UnitCost = 1000 } },
                AdditionalAdjustments = new List<AdditionalAdjustment> { new AdditionalAdjustment { zOrder = 1, AdjustmentName = "Deck", Quantity = 1, UnitCost = 3000 } },
                ElementPercentages = new List<ElementPercentage>
                {
                    new ElementPercentage { ElementName = "Foundation", PercentDamaged = 50 },
                    new ElementPercentage { ElementName = "Superstructure", PercentDamaged = 100 },
                }
            };
        }

        [Fact]
        public void RunsTheCostCalculationOfAResidentialAssessment()
        {
            // Cost is 100 per sq ft x 1500 sq ft x 1.1 = 165000. Adjustments are 2 x 1000 + 1 x
            // 3000 = 5000, which gives a replacement cost of 170000. After 20 % depreciation the
            // actual cash value is 136000.
            var result = new Calculations().RunCalulations(Residential());

            Assert.Equal(165000m, result.Cost);
            Assert.Equal(5000m, result.TotalAdjustments);
            Assert.Equal(2000m, result.CostAdjustments[0].TotalCost);
            Assert.Equal(170000m, result.TotalReplacementCost);
            Assert.Equal(136000m, result.ComputedActualCashValue);
            // The foundation's 10 % share makes an item cost of 17000, and at 50 % damaged its
            // damaged value is 8500. The percent damaged is the 34000 of damages over the 136000
            // cash value, which is 0.25.
            var foundation = result.ElementPercentages.Single(x => x.ElementName == "Foundation");
            Assert.Equal(10m, foundation.Percentage);
            Assert.Equal(17000m, foundation.ItemCost);
            Assert.Equal(8500m, foundation.DamagedValue);
            Assert.Equal(34000m, result.ComputedDamages);
            Assert.Equal(0.25m, result.PercentDamaged);
            Assert.Equal(0.25m, result.RepairReconPercentage);
            Assert.Equal("Not Substantially Damaged", result.FinalAssessment);
        }

        [Fact]
        public void RunsTheCostCalculationOfANonResidentialAssessment()
        {
            // With zero depreciation the cash value equals the 170000 replacement cost. The
            // percent damaged is then the sum of the two fully damaged shares, 0.38. That is still
            // not substantially damaged, while the theory cases at 0.5 are.
            var data = Residential();
            data.StructureTypeID = 2;
            data.DepreciationPercentage = 0;
            data.CommercialData = new CommercialData { StoryID = 101, StructureUseID = 46, SprinklerID = 43, ConveyanceID = 1 };
            data.ElementPercentages = new List<ElementPercentage>
            {
                new ElementPercentage { ElementName = "Plumbing", PercentDamaged = 100 },
                new ElementPercentage { ElementName = "Interiors", PercentDamaged = 100 },
            };

            var result = new Calculations().RunCalulations(data);

            // low rise, office, sprinkler system: plumbing 10 %, interiors the rest (28 %)
            Assert.Equal(10m, result.ElementPercentages[0].Percentage);
            Assert.Equal(28m, result.ElementPercentages[1].Percentage);
            Assert.Equal(170000m * 0.38m, result.ComputedDamages);
            Assert.Equal(0.38m, result.PercentDamaged);
            Assert.Equal("Not Substantially Damaged", result.FinalAssessment);
        }

        [Fact]
        public void ANewAssessmentGetsTheElementListOfItsStructure()
        {
            var data = Residential();
            data.ResidentialData.ResidenceID = 94;
            // An empty element list makes the engine supply the list for this structure: 12 shares
            // summing to 100. None of them carries any damage, so the computed damages stay 0.
            data.ElementPercentages = new List<ElementPercentage>();

            var result = new Calculations().RunCalulations(data);

            Assert.Equal(12, result.ElementPercentages.Count);
            Assert.Contains(result.ElementPercentages, x => x.ElementName == "Skirting / Forms Piers");
            Assert.DoesNotContain(result.ElementPercentages, x => x.ElementName == "Foundation");
            Assert.Equal(100m, result.ElementPercentages.Sum(x => x.Percentage));
            Assert.Equal(0m, result.ComputedDamages);

            // a lookup id that the tables do not know finds no element list
            data.ResidentialData.FoundationID = 999;
            data.ElementPercentages = new List<ElementPercentage>();
            Assert.Empty(new Calculations().RunCalulations(data).ElementPercentages);
        }

        [Theory]
        [InlineData(391, 393, 68000, 0.5, "Substantially Damaged")]        // professional market appraisal
        [InlineData(392, 393, 340000, 0.1, "Not Substantially Damaged")]   // adjusted tax value: 200000 x 1.7
        [InlineData(390, 394, 0, 0.5, "Substantially Damaged")]            // contractor estimate 68000 against 136000
        [InlineData(390, 395, 0, 0.125, "Not Substantially Damaged")]      // community estimate 17000
        public void TheValueAndCostBasesChooseTheirInputs(int valueOfBuilding, int costOfRepairs, decimal expectedValue, decimal percent, string verdict)
        {
            // The value basis chooses the denominator and the cost basis the numerator. 390 uses
            // the 136000 cash value, 391 the 68000 appraisal and 392 the tax value times the
            // factor, 340000. 393 uses the 34000 computed damages, 394 the contractor estimate and
            // 395 the community estimate, so for example 34000 / 340000 = 0.1.
            var data = Residential();
            data.ValueOfBuildingID = valueOfBuilding;
            data.CostOfRepairsID = costOfRepairs;
            data.ProMarketAppraisal = 68000;
            data.TaxAssessedValue = 200000;
            data.FactorAdjustment = 1.7m;
            data.ContractorEstimate = 68000;
            data.CommunityEstimate = 17000;

            var result = new Calculations().RunCalulations(data);

            // Only the tax basis yields an adjusted tax value worth checking. The other rows do
            // not check expectedValue.
            if (valueOfBuilding == 392) Assert.Equal(expectedValue, result.AdjTaxAssessedValue);
            Assert.Equal(percent, result.PercentDamaged);
            Assert.Equal(verdict, result.FinalAssessment);
        }

        [Fact]
        public void PercentDamagedIsCappedAtOne()
        {
            var data = Residential();
            // 500000 / 136000 would be above 3, and the engine caps the ratio at 1.
            data.CostOfRepairsID = 394;
            data.ContractorEstimate = 500000;

            var result = new Calculations().RunCalulations(data);

            Assert.Equal(1m, result.PercentDamaged);
            Assert.Equal("Substantially Damaged", result.FinalAssessment);
        }

        [Fact]
        public void WithoutAValueBasisTheEntryIsIncomplete()
        {
            var data = Residential();
            // A null value basis leaves no denominator, so no percentage is computed and the
            // verdict asks for more data.
            data.ValueOfBuildingID = null;

            var result = new Calculations().RunCalulations(data);

            Assert.Null(result.PercentDamaged);
            Assert.Equal("Data Entry Incomplete", result.FinalAssessment);
        }

        [Fact]
        public void AnUndeterminedDamageGivesItsMessageAndNoPercent()
        {
            var data = Residential();
            // A non-empty undetermined message replaces the verdict and sets the percentage to 0,
            // instead of the 0.25 the baseline would give.
            data.DamageUndeterminedMessage = "Undetermined - No Access";

            var result = new Calculations().RunCalulations(data);

            Assert.Equal(0m, result.PercentDamaged);
            Assert.Equal("Undetermined - No Access", result.FinalAssessment);
        }
    }
}
