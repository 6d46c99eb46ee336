/*
 * Mirrors an XML document rooted at a NewDataSet element, so that XmlSerializer can read or write
 * one assessment export as plain objects. NewDataSet holds one child object per table-like element
 * and keeps damage, refinement and attachment rows as arrays. Child rows point back to their
 * assessment through a string AssessmentID, and square-shape rows point to a square-foot row
 * through SquareFootID. Most values, including IDs and dates, are held as raw strings, while some
 * are typed as int, decimal or bool and are parsed by the serializer itself. The classes contain
 * no logic, so any conversion or validation happens in the code that uses them.
 */
using System.Xml.Serialization;

namespace BLL.ViewModel
{
    /// <summary>
    /// Has no properties of its own, so serializing this outer class would write only an empty
    /// element. The document root is the nested NewDataSet type, and a serializer has to be built
    /// for that type.
    /// </summary>
    public class XMLAssessmentData
    {
        /// <summary>
        /// AnonymousType keeps this type out of a generated schema as a named type. XmlRoot with an
        /// empty namespace makes the root element NewDataSet, taken from the class name, with no
        /// XML namespace. A document whose root is in some namespace therefore will not match.
        /// IsNullable false means a null root is not written with xsi:nil.
        /// </summary>
        [XmlType(AnonymousType = true)]
        [XmlRoot(Namespace = "", IsNullable = false)]
        public class NewDataSet
        {

            /// <summary>
            /// XmlSerializer ignores private fields and maps only the public read-write properties
            /// below. Renaming a property therefore changes the element name the XML must use,
            /// while renaming one of these fields changes nothing in the document.
            /// </summary>
            private NewDataSetTblAssessment tblAssessmentField;

            private NewDataSetTblAssessmentPreview tblAssessmentPreviewField;

            /// <summary>
            /// The array fields hold rows that may repeat. Every other field holds a single child
            /// object.
            /// </summary>
            private NewDataSetTblAssessment_Damage[] tblAssessment_DamageField;

            private NewDataSetTblAssessment_Refinement[] tblAssessment_RefinementField;

            /// <summary>
            /// Each non-array child is a reference type, so when its element is absent from the XML
            /// the property stays null after deserialization. Readers must check it before reaching
            /// into its members.
            /// </summary>
            private NewDataSetTblAdditionalAdjustments tblAdditionalAdjustmentsField;

            private NewDataSetTblDepreciation tblDepreciationField;

            private NewDataSetTblInspector tblInspectorField;

            private NewDataSetTblOutputSummary tblOutputSummaryField;

            private NewDataSetTblAttachment[] tblAttachmentField;

            private NewDataSetTblSquareFoot_Assessment tblSquareFoot_AssessmentField;

            private NewDataSetTblSquareShape_Assessment tblSquareShape_AssessmentField;

            private NewDataSetTblSDEVersions tblSDEVersionsField;

            /// <summary>
            /// Element names default to the property name and are matched case-sensitively. The XML
            /// must use tblAssessment exactly; an element spelled with other casing is skipped as
            /// unknown, and this property stays null.
            /// </summary>
            public NewDataSetTblAssessment tblAssessment
            {
                get
                {
                    return this.tblAssessmentField;
                }
                set
                {
                    this.tblAssessmentField = value;
                }
            }

            /// <summary>
            /// Holds a second, entirely string-typed summary of the same assessment. It links back
            /// through its own AssessmentID rather than by being nested under tblAssessment.
            /// </summary>
            public NewDataSetTblAssessmentPreview tblAssessmentPreview
            {
                get
                {
                    return this.tblAssessmentPreviewField;
                }
                set
                {
                    this.tblAssessmentPreviewField = value;
                }
            }

            /// <summary>
            /// XmlElement on an array flattens it: each row is a tblAssessment_Damage element
            /// placed directly under NewDataSet, with no wrapper. Without the attribute, the
            /// serializer would instead expect a tblAssessment_Damage wrapper element holding items
            /// named NewDataSetTblAssessment_Damage, and flat rows would no longer be read.
            /// </summary>
            [XmlElement("tblAssessment_Damage")]
            public NewDataSetTblAssessment_Damage[] tblAssessment_Damage
            {
                // When the object is built in code and this array is left null, serialization
                // writes no damage elements at all.
                get
                {
                    return this.tblAssessment_DamageField;
                }
                set
                {
                    this.tblAssessment_DamageField = value;
                }
            }

            /// <summary>
            /// Refinement rows are flattened the same way as damage rows, so each row is its own
            /// tblAssessment_Refinement element directly under the root.
            /// </summary>
            [XmlElement("tblAssessment_Refinement")]
            public NewDataSetTblAssessment_Refinement[] tblAssessment_Refinement
            {
                get
                {
                    return this.tblAssessment_RefinementField;
                }
                set
                {
                    this.tblAssessment_RefinementField = value;
                }
            }

            /// <summary>
            /// Only one additional-adjustments element is mapped. Its fixed numbered slots, not an
            /// array, carry the extra refinements.
            /// </summary>
            public NewDataSetTblAdditionalAdjustments tblAdditionalAdjustments
            {
                get
                {
                    return this.tblAdditionalAdjustmentsField;
                }
                set
                {
                    this.tblAdditionalAdjustmentsField = value;
                }
            }

            /// <summary>
            /// Depreciation is a single record. Its numeric members are typed, so badly formed
            /// number text inside it makes the whole Deserialize call throw, instead of affecting
            /// just this property.
            /// </summary>
            public NewDataSetTblDepreciation tblDepreciation
            {
                get
                {
                    return this.tblDepreciationField;
                }
                set
                {
                    this.tblDepreciationField = value;
                }
            }

            /// <summary>
            /// Inspector name and phone also appear as strings on tblAssessmentPreview. The two
            /// copies are independent properties, and nothing here keeps them in step.
            /// </summary>
            public NewDataSetTblInspector tblInspector
            {
                get
                {
                    return this.tblInspectorField;
                }
                set
                {
                    this.tblInspectorField = value;
                }
            }

            /// <summary>
            /// The output summary mixes decimal and int members, so the XML text of each element
            /// must suit the type of its own member.
            /// </summary>
            public NewDataSetTblOutputSummary tblOutputSummary
            {
                get
                {
                    return this.tblOutputSummaryField;
                }
                set
                {
                    this.tblOutputSummaryField = value;
                }
            }

            /// <summary>
            /// Attachments are flattened like the other arrays: repeated tblAttachment elements
            /// directly under the root, with no wrapper element.
            /// </summary>
            [XmlElement("tblAttachment")]
            public NewDataSetTblAttachment[] tblAttachment
            {
                get
                {
                    return this.tblAttachmentField;
                }
                set
                {
                    this.tblAttachmentField = value;
                }
            }

            /// <summary>
            /// The square-foot record is a single object. Square-shape rows refer to it by
            /// SquareFootID rather than being nested inside it.
            /// </summary>
            public NewDataSetTblSquareFoot_Assessment tblSquareFoot_Assessment
            {
                get
                {
                    return this.tblSquareFoot_AssessmentField;
                }
                set
                {
                    this.tblSquareFoot_AssessmentField = value;
                }
            }

            /// <summary>
            /// This property is not an array, unlike the damage, refinement and attachment rows, so
            /// it holds exactly one shape record.
            /// </summary>
            public NewDataSetTblSquareShape_Assessment tblSquareShape_Assessment
            {
                get
                {
                    return this.tblSquareShape_AssessmentField;
                }
                set
                {
                    this.tblSquareShape_AssessmentField = value;
                }
            }

            /// <summary>
            /// The version record carries both PropertyID and AssessmentID, so it can be matched to
            /// either the property or the assessment.
            /// </summary>
            public NewDataSetTblSDEVersions tblSDEVersions
            {
                get
                {
                    return this.tblSDEVersionsField;
                }
                set
                {
                    this.tblSDEVersionsField = value;
                }
            }
        }

        /// <summary>
        /// Holds the main assessment row. Identifiers and dates stay as strings, so their format is
        /// whatever the XML supplies and no parsing happens here. Callers that convert them to Guid
        /// or DateTime must handle text that does not parse.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblAssessment
        {

            private string assessmentIDField;

            private string propertyIDField;

            private string dateOfAssessmentField;

            /// <summary>
            /// Nullable: when the LocalMultiplier element is absent, this stays null. The
            /// non-nullable int and bool members below fall back to 0 and false instead, so absence
            /// cannot be seen in those.
            /// </summary>
            private decimal? localMultiplierField;

            private string communityUseField;

            /// <summary>
            /// BaseCostPerSqFt is kept as text, so a value such as 125.50 or 1,250.00 is stored
            /// unchanged. Only a later conversion decides whether it is a usable number.
            /// </summary>
            private string baseCostPerSqFtField;

            private string dateOfLastModificationField;

            /// <summary>
            /// AssessmentDepreciation and DamageTypeID are int and are read with invariant XML
            /// number rules. For example, 12 parses, while 12.0, an empty element or non-numeric
            /// text makes Deserialize throw.
            /// </summary>
            private int assessmentDepreciationField;

            private int damageTypeIDField;

            /// <summary>
            /// Flood depth and duration are strings, and the unit of time sits in its own string.
            /// Interpreting a duration therefore needs both members together, and neither is
            /// validated on read.
            /// </summary>
            private string depthOfFloodAboveFloorField;

            private string depthOfFloodField;

            private string durationOfFloodField;

            private string unitMeasureOfTimeField;

            private string otherDamageField;

            /// <summary>
            /// DateOfDamage, DateOfAssessment and DateOfLastModification are strings, so they
            /// round-trip in the source's own format. A DateTime member would have required
            /// xs:dateTime text instead.
            /// </summary>
            private string dateOfDamageField;

            private bool isCompleteField;

            private string repairReconField;

            private string preExistingImprovementsField;

            private bool isPreviewField;

            /// <summary>
            /// AssessmentID is the value every other row class repeats in its own AssessmentID
            /// member. As a string, it is not checked to be a valid GUID when the document is read.
            /// </summary>
            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public string PropertyID
            {
                get
                {
                    return this.propertyIDField;
                }
                set
                {
                    this.propertyIDField = value;
                }
            }

            public string DateOfAssessment
            {
                get
                {
                    return this.dateOfAssessmentField;
                }
                set
                {
                    this.dateOfAssessmentField = value;
                }
            }

            /// <summary>
            /// With no element present, the getter returns null. When serialized, a null value is
            /// written as an element marked xsi:nil rather than being left out.
            /// </summary>
            public decimal? LocalMultiplier
            {
                get
                {
                    return this.localMultiplierField;
                }
                set
                {
                    this.localMultiplierField = value;
                }
            }

            public string CommunityUse
            {
                get
                {
                    return this.communityUseField;
                }
                set
                {
                    this.communityUseField = value;
                }
            }

            public string BaseCostPerSqFt
            {
                get
                {
                    return this.baseCostPerSqFtField;
                }
                set
                {
                    this.baseCostPerSqFtField = value;
                }
            }

            public string DateOfLastModification
            {
                get
                {
                    return this.dateOfLastModificationField;
                }
                set
                {
                    this.dateOfLastModificationField = value;
                }
            }

            public int AssessmentDepreciation
            {
                get
                {
                    return this.assessmentDepreciationField;
                }
                set
                {
                    this.assessmentDepreciationField = value;
                }
            }

            /// <summary>
            /// DamageTypeID has no nullable form, so an absent element and an explicit 0 look the
            /// same after deserialization.
            /// </summary>
            public int DamageTypeID
            {
                get
                {
                    return this.damageTypeIDField;
                }
                set
                {
                    this.damageTypeIDField = value;
                }
            }

            public string DepthOfFloodAboveFloor
            {
                get
                {
                    return this.depthOfFloodAboveFloorField;
                }
                set
                {
                    this.depthOfFloodAboveFloorField = value;
                }
            }

            public string DepthOfFlood
            {
                get
                {
                    return this.depthOfFloodField;
                }
                set
                {
                    this.depthOfFloodField = value;
                }
            }

            public string DurationOfFlood
            {
                get
                {
                    return this.durationOfFloodField;
                }
                set
                {
                    this.durationOfFloodField = value;
                }
            }

            public string UnitMeasureOfTime
            {
                get
                {
                    return this.unitMeasureOfTimeField;
                }
                set
                {
                    this.unitMeasureOfTimeField = value;
                }
            }

            /// <summary>
            /// OtherDamage is a single text value with no link to the rows in tblAssessment_Damage.
            /// </summary>
            public string OtherDamage
            {
                get
                {
                    return this.otherDamageField;
                }
                set
                {
                    this.otherDamageField = value;
                }
            }

            public string DateOfDamage
            {
                get
                {
                    return this.dateOfDamageField;
                }
                set
                {
                    this.dateOfDamageField = value;
                }
            }

            /// <summary>
            /// IsComplete and IsPreview follow XML boolean rules: only true, false, 1 and 0 are
            /// accepted. Text such as True or yes makes deserialization fail.
            /// </summary>
            public bool IsComplete
            {
                get
                {
                    return this.isCompleteField;
                }
                set
                {
                    this.isCompleteField = value;
                }
            }

            public string RepairRecon
            {
                get
                {
                    return this.repairReconField;
                }
                set
                {
                    this.repairReconField = value;
                }
            }

            public string PreExistingImprovements
            {
                get
                {
                    return this.preExistingImprovementsField;
                }
                set
                {
                    this.preExistingImprovementsField = value;
                }
            }

            /// <summary>
            /// IsPreview is a flag separate from the tblAssessmentPreview element, and nothing in
            /// these classes ties the two together.
            /// </summary>
            public bool IsPreview
            {
                get
                {
                    return this.isPreviewField;
                }
                set
                {
                    this.isPreviewField = value;
                }
            }
        }

        /// <summary>
        /// Every preview member is a string, including money, percentage and date values. This
        /// record therefore reads any text without failing and leaves every conversion to the
        /// caller.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblAssessmentPreview
        {

            /// <summary>
            /// AssessmentPreviewID identifies the preview record itself, while AssessmentID links
            /// it to the main assessment row.
            /// </summary>
            private string assessmentPreviewIDField;

            private string assessmentIDField;

            private string inspectorNameField;

            private string inspectorPhoneField;

            private string inspectionDateField;

            private string causeOfDamageField;

            private string dateOfDamageField;

            private string floodDepthField;

            private string durationField;

            /// <summary>
            /// TaxValue, CommunityValue, ContractorValue and AppraisalValue correspond by name to
            /// decimal members of the output summary but are text here. The two records can
            /// therefore carry the same amount in different formatting.
            /// </summary>
            private string taxValueField;

            private string communityValueField;

            private string contractorValueField;

            private string appraisalValueField;

            private string computedValueField;

            private string computedDamageField;

            /// <summary>
            /// PercentDamaged is text here, while the output summary's PercentDamaged is int. A
            /// figure such as 37.5 is accepted in this record but cannot be read into that one.
            /// </summary>
            private string percentDamagedField;

            /// <summary>
            /// ValueDetermination and CostDetermination are text, whereas the output summary
            /// carries ValueOfBuildingID and CostOfRepairsID as integers.
            /// </summary>
            private string valueDeterminationField;

            private string costDeterminationField;

            /// <summary>
            /// ModDate is a string and is kept apart from DateOfLastModification on the main
            /// assessment row.
            /// </summary>
            private string modDateField;

            private string repairRecontstructionField;

            private string replacementCostField;

            public string AssessmentPreviewID
            {
                get
                {
                    return this.assessmentPreviewIDField;
                }
                set
                {
                    this.assessmentPreviewIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public string InspectorName
            {
                get
                {
                    return this.inspectorNameField;
                }
                set
                {
                    this.inspectorNameField = value;
                }
            }

            public string InspectorPhone
            {
                get
                {
                    return this.inspectorPhoneField;
                }
                set
                {
                    this.inspectorPhoneField = value;
                }
            }

            public string InspectionDate
            {
                get
                {
                    return this.inspectionDateField;
                }
                set
                {
                    this.inspectionDateField = value;
                }
            }

            public string CauseOfDamage
            {
                get
                {
                    return this.causeOfDamageField;
                }
                set
                {
                    this.causeOfDamageField = value;
                }
            }

            public string DateOfDamage
            {
                get
                {
                    return this.dateOfDamageField;
                }
                set
                {
                    this.dateOfDamageField = value;
                }
            }

            public string FloodDepth
            {
                get
                {
                    return this.floodDepthField;
                }
                set
                {
                    this.floodDepthField = value;
                }
            }

            public string Duration
            {
                get
                {
                    return this.durationField;
                }
                set
                {
                    this.durationField = value;
                }
            }

            public string TaxValue
            {
                get
                {
                    return this.taxValueField;
                }
                set
                {
                    this.taxValueField = value;
                }
            }

            public string CommunityValue
            {
                get
                {
                    return this.communityValueField;
                }
                set
                {
                    this.communityValueField = value;
                }
            }

            public string ContractorValue
            {
                get
                {
                    return this.contractorValueField;
                }
                set
                {
                    this.contractorValueField = value;
                }
            }

            public string AppraisalValue
            {
                get
                {
                    return this.appraisalValueField;
                }
                set
                {
                    this.appraisalValueField = value;
                }
            }

            public string ComputedValue
            {
                get
                {
                    return this.computedValueField;
                }
                set
                {
                    this.computedValueField = value;
                }
            }

            public string ComputedDamage
            {
                get
                {
                    return this.computedDamageField;
                }
                set
                {
                    this.computedDamageField = value;
                }
            }

            public string PercentDamaged
            {
                get
                {
                    return this.percentDamagedField;
                }
                set
                {
                    this.percentDamagedField = value;
                }
            }

            public string ValueDetermination
            {
                get
                {
                    return this.valueDeterminationField;
                }
                set
                {
                    this.valueDeterminationField = value;
                }
            }

            public string CostDetermination
            {
                get
                {
                    return this.costDeterminationField;
                }
                set
                {
                    this.costDeterminationField = value;
                }
            }

            public string ModDate
            {
                get
                {
                    return this.modDateField;
                }
                set
                {
                    this.modDateField = value;
                }
            }

            /// <summary>
            /// The XML element must be spelled RepairRecontstruction, exactly as this property is
            /// named, or its value is skipped as an unknown element.
            /// </summary>
            public string RepairRecontstruction
            {
                get
                {
                    return this.repairRecontstructionField;
                }
                set
                {
                    this.repairRecontstructionField = value;
                }
            }

            public string ReplacementCost
            {
                get
                {
                    return this.replacementCostField;
                }
                set
                {
                    this.replacementCostField = value;
                }
            }
        }

        /// <summary>
        /// One damage row: a damage ID and a whole-number percentage for the assessment named by
        /// AssessmentID. PercentDamage is int, so 37 reads, but 37.5 makes deserialization throw.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblAssessment_Damage
        {

            private string assessmentIDField;

            /// <summary>
            /// A missing DamageID or PercentDamage element leaves 0 rather than signalling that the
            /// value is absent.
            /// </summary>
            private int damageIDField;

            private int percentDamageField;

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public int DamageID
            {
                get
                {
                    return this.damageIDField;
                }
                set
                {
                    this.damageIDField = value;
                }
            }

            public int PercentDamage
            {
                get
                {
                    return this.percentDamageField;
                }
                set
                {
                    this.percentDamageField = value;
                }
            }
        }

        /// <summary>
        /// One refinement row with an integer Quantity and a decimal UnitCost. Decimals are read
        /// with invariant rules, so 12.75 works, but 12,75 or text with a currency symbol does not.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblAssessment_Refinement
        {

            private string assessmentIDField;

            private int refinementIDField;

            private int quantityField;

            private decimal unitCostField;

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public int RefinementID
            {
                get
                {
                    return this.refinementIDField;
                }
                set
                {
                    this.refinementIDField = value;
                }
            }

            /// <summary>
            /// Quantity holds whole numbers only, so a fractional quantity cannot be represented.
            /// </summary>
            public int Quantity
            {
                get
                {
                    return this.quantityField;
                }
                set
                {
                    this.quantityField = value;
                }
            }

            /// <summary>
            /// UnitCost is non-nullable, so a missing element yields 0 and the row then carries a
            /// zero cost.
            /// </summary>
            public decimal UnitCost
            {
                get
                {
                    return this.unitCostField;
                }
                set
                {
                    this.unitCostField = value;
                }
            }
        }

        /// <summary>
        /// Holds up to three named quantity-and-unit-cost refinements and two named lump-sum
        /// values, in fixed slots rather than rows. An unused slot simply has no elements, which
        /// leaves a null name, a zero quantity and a zero cost.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblAdditionalAdjustments
        {

            private string additionalAdjustmentIDField;

            private string assessmentIDField;

            private string addRefine1NameField;

            private int addRefine1QtyField;

            private decimal addRefine1UnitCostField;

            private string addRefine2NameField;

            private int addRefine2QtyField;

            private decimal addRefine2UnitCostField;

            private string addRefine3NameField;

            private int addRefine3QtyField;

            private decimal addRefine3UnitCostField;

            private string lumpSumRefine1NameField;

            private decimal lumpSumRefine1ValueField;

            private string lumpSumRefine2NameField;

            private decimal lumpSumRefine2ValueField;

            public string AdditionalAdjustmentID
            {
                get
                {
                    return this.additionalAdjustmentIDField;
                }
                set
                {
                    this.additionalAdjustmentIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public string AddRefine1Name
            {
                get
                {
                    return this.addRefine1NameField;
                }
                set
                {
                    this.addRefine1NameField = value;
                }
            }

            /// <summary>
            /// Each AddRefine slot's name, quantity and unit cost are separate properties, tied
            /// together only by the number in their names.
            /// </summary>
            public int AddRefine1Qty
            {
                get
                {
                    return this.addRefine1QtyField;
                }
                set
                {
                    this.addRefine1QtyField = value;
                }
            }

            public decimal AddRefine1UnitCost
            {
                get
                {
                    return this.addRefine1UnitCostField;
                }
                set
                {
                    this.addRefine1UnitCostField = value;
                }
            }

            public string AddRefine2Name
            {
                get
                {
                    return this.addRefine2NameField;
                }
                set
                {
                    this.addRefine2NameField = value;
                }
            }

            public int AddRefine2Qty
            {
                get
                {
                    return this.addRefine2QtyField;
                }
                set
                {
                    this.addRefine2QtyField = value;
                }
            }

            public decimal AddRefine2UnitCost
            {
                get
                {
                    return this.addRefine2UnitCostField;
                }
                set
                {
                    this.addRefine2UnitCostField = value;
                }
            }

            public string AddRefine3Name
            {
                get
                {
                    return this.addRefine3NameField;
                }
                set
                {
                    this.addRefine3NameField = value;
                }
            }

            public int AddRefine3Qty
            {
                get
                {
                    return this.addRefine3QtyField;
                }
                set
                {
                    this.addRefine3QtyField = value;
                }
            }

            public decimal AddRefine3UnitCost
            {
                get
                {
                    return this.addRefine3UnitCostField;
                }
                set
                {
                    this.addRefine3UnitCostField = value;
                }
            }

            /// <summary>
            /// A lump-sum slot carries a name and one decimal value, with no quantity.
            /// </summary>
            public string LumpSumRefine1Name
            {
                get
                {
                    return this.lumpSumRefine1NameField;
                }
                set
                {
                    this.lumpSumRefine1NameField = value;
                }
            }

            public decimal LumpSumRefine1Value
            {
                get
                {
                    return this.lumpSumRefine1ValueField;
                }
                set
                {
                    this.lumpSumRefine1ValueField = value;
                }
            }

            public string LumpSumRefine2Name
            {
                get
                {
                    return this.lumpSumRefine2NameField;
                }
                set
                {
                    this.lumpSumRefine2NameField = value;
                }
            }

            public decimal LumpSumRefine2Value
            {
                get
                {
                    return this.lumpSumRefine2ValueField;
                }
                set
                {
                    this.lumpSumRefine2ValueField = value;
                }
            }
        }

        /// <summary>
        /// Depreciation record: DepreciationValueID is an integer, DepreciationValue is a decimal
        /// amount, and the reference document, publication date and explanation stay as text.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblDepreciation
        {

            private string depreciationIDField;

            private string assessmentIDField;

            private int depreciationValueIDField;

            private string referenceDocumentField;

            private string publicationDateField;

            private string explanationField;

            /// <summary>
            /// DepreciationValue is a plain decimal. XML decimal text allows a sign and a
            /// fractional part but no exponent, so 0.15 or -3 read, while 1.5E-1 fails.
            /// </summary>
            private decimal depreciationValueField;

            public string DepreciationID
            {
                get
                {
                    return this.depreciationIDField;
                }
                set
                {
                    this.depreciationIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public int DepreciationValueID
            {
                get
                {
                    return this.depreciationValueIDField;
                }
                set
                {
                    this.depreciationValueIDField = value;
                }
            }

            public string ReferenceDocument
            {
                get
                {
                    return this.referenceDocumentField;
                }
                set
                {
                    this.referenceDocumentField = value;
                }
            }

            /// <summary>
            /// PublicationDate is a string, so no date format is enforced when the document is
            /// read.
            /// </summary>
            public string PublicationDate
            {
                get
                {
                    return this.publicationDateField;
                }
                set
                {
                    this.publicationDateField = value;
                }
            }

            public string Explanation
            {
                get
                {
                    return this.explanationField;
                }
                set
                {
                    this.explanationField = value;
                }
            }

            public decimal DepreciationValue
            {
                get
                {
                    return this.depreciationValueField;
                }
                set
                {
                    this.depreciationValueField = value;
                }
            }
        }

        /// <summary>
        /// Inspector contact for the assessment. Every member is a string, so phone numbers keep
        /// their original formatting.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblInspector
        {

            private string inspectorIDField;

            private string assessmentIDField;

            private string inspectorNameField;

            private string inspectorPhoneField;

            public string InspectorID
            {
                get
                {
                    return this.inspectorIDField;
                }
                set
                {
                    this.inspectorIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public string InspectorName
            {
                get
                {
                    return this.inspectorNameField;
                }
                set
                {
                    this.inspectorNameField = value;
                }
            }

            public string InspectorPhone
            {
                get
                {
                    return this.inspectorPhoneField;
                }
                set
                {
                    this.inspectorPhoneField = value;
                }
            }
        }

        /// <summary>
        /// Output summary totals. The appraisal and estimate inputs are decimal, but the factor,
        /// the percentages, the IDs and the computed results are int. A computed value written as
        /// 12500.50 therefore cannot be read into ComputedDamages.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblOutputSummary
        {

            private string outputSummaryIDField;

            private string assessmentIDField;

            /// <summary>
            /// ProfessionalAppraisal, ContractorEstimate, CommunityEstimate and TaxAssessment are
            /// decimals that default to 0 when their elements are missing.
            /// </summary>
            private decimal professionalAppraisalField;

            private decimal contractorEstimateField;

            private decimal communityEstimateField;

            private decimal taxAssessmentField;

            /// <summary>
            /// FactorAdjustment and PreExistingImprovements are int in this record, so only whole
            /// numbers fit.
            /// </summary>
            private int factorAdjustmentField;

            private int preExistingImprovementsField;

            private int percentDamagedField;

            private int valueOfBuildingIDField;

            private int costOfRepairsIDField;

            /// <summary>
            /// ComputedDamages, ComputedActualCashValue and ReplacementCost hold whole numbers
            /// only, and a missing element reads as 0.
            /// </summary>
            private int computedDamagesField;

            private int computedActualCashValueField;

            private int replacementCostField;

            public string OutputSummaryID
            {
                get
                {
                    return this.outputSummaryIDField;
                }
                set
                {
                    this.outputSummaryIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public decimal ProfessionalAppraisal
            {
                get
                {
                    return this.professionalAppraisalField;
                }
                set
                {
                    this.professionalAppraisalField = value;
                }
            }

            public decimal ContractorEstimate
            {
                get
                {
                    return this.contractorEstimateField;
                }
                set
                {
                    this.contractorEstimateField = value;
                }
            }

            public decimal CommunityEstimate
            {
                get
                {
                    return this.communityEstimateField;
                }
                set
                {
                    this.communityEstimateField = value;
                }
            }

            public decimal TaxAssessment
            {
                get
                {
                    return this.taxAssessmentField;
                }
                set
                {
                    this.taxAssessmentField = value;
                }
            }

            public int FactorAdjustment
            {
                get
                {
                    return this.factorAdjustmentField;
                }
                set
                {
                    this.factorAdjustmentField = value;
                }
            }

            public int PreExistingImprovements
            {
                get
                {
                    return this.preExistingImprovementsField;
                }
                set
                {
                    this.preExistingImprovementsField = value;
                }
            }

            public int PercentDamaged
            {
                get
                {
                    return this.percentDamagedField;
                }
                set
                {
                    this.percentDamagedField = value;
                }
            }

            /// <summary>
            /// ValueOfBuildingID and CostOfRepairsID are integers stored alongside the amounts.
            /// </summary>
            public int ValueOfBuildingID
            {
                get
                {
                    return this.valueOfBuildingIDField;
                }
                set
                {
                    this.valueOfBuildingIDField = value;
                }
            }

            public int CostOfRepairsID
            {
                get
                {
                    return this.costOfRepairsIDField;
                }
                set
                {
                    this.costOfRepairsIDField = value;
                }
            }

            public int ComputedDamages
            {
                get
                {
                    return this.computedDamagesField;
                }
                set
                {
                    this.computedDamagesField = value;
                }
            }

            public int ComputedActualCashValue
            {
                get
                {
                    return this.computedActualCashValueField;
                }
                set
                {
                    this.computedActualCashValueField = value;
                }
            }

            public int ReplacementCost
            {
                get
                {
                    return this.replacementCostField;
                }
                set
                {
                    this.replacementCostField = value;
                }
            }
        }

        /// <summary>
        /// Attachment row. All its members are strings, including DisplayDefault, so any text there
        /// is kept and no boolean rule applies on read.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblAttachment
        {

            private string attachmentIDField;

            private string assessmentIDField;

            private string descriptionField;

            private string thePathField;

            private string theTypeField;

            private string displayDefaultField;

            private string originalFileNameField;

            public string AttachmentID
            {
                get
                {
                    return this.attachmentIDField;
                }
                set
                {
                    this.attachmentIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public string Description
            {
                get
                {
                    return this.descriptionField;
                }
                set
                {
                    this.descriptionField = value;
                }
            }

            /// <summary>
            /// The element names thePath and theType begin with a lowercase t, matching these
            /// property names. An element named ThePath in the XML would be ignored.
            /// </summary>
            public string thePath
            {
                get
                {
                    return this.thePathField;
                }
                set
                {
                    this.thePathField = value;
                }
            }

            public string theType
            {
                get
                {
                    return this.theTypeField;
                }
                set
                {
                    this.theTypeField = value;
                }
            }

            public string DisplayDefault
            {
                get
                {
                    return this.displayDefaultField;
                }
                set
                {
                    this.displayDefaultField = value;
                }
            }

            /// <summary>
            /// OriginalFileName is kept separately from thePath, so the two are independent values.
            /// </summary>
            public string OriginalFileName
            {
                get
                {
                    return this.originalFileNameField;
                }
                set
                {
                    this.originalFileNameField = value;
                }
            }
        }

        /// <summary>
        /// Total area record. TotalSquareFoot is a nullable decimal, so an absent element leaves
        /// null instead of 0.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblSquareFoot_Assessment
        {

            private string squareFootIDField;

            private string assessmentIDField;

            private decimal? totalSquareFootField;

            public string SquareFootID
            {
                get
                {
                    return this.squareFootIDField;
                }
                set
                {
                    this.squareFootIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public decimal? TotalSquareFoot
            {
                get
                {
                    return this.totalSquareFootField;
                }
                set
                {
                    this.totalSquareFootField = value;
                }
            }
        }

        /// <summary>
        /// A shape row linked to a square-foot record through SquareFootID, not through
        /// AssessmentID. Length, width and stories stay as strings, so the caller must parse each
        /// one before using it as a number.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblSquareShape_Assessment
        {

            private string squareShapeIDField;

            private string squareFootIDField;

            private string lengthField;

            private string widthField;

            /// <summary>
            /// Stories is text as well, so a value such as 1.5 is kept exactly as written.
            /// </summary>
            private string storiesField;

            private string descriptionField;

            public string SquareShapeID
            {
                get
                {
                    return this.squareShapeIDField;
                }
                set
                {
                    this.squareShapeIDField = value;
                }
            }

            public string SquareFootID
            {
                get
                {
                    return this.squareFootIDField;
                }
                set
                {
                    this.squareFootIDField = value;
                }
            }

            public string Length
            {
                get
                {
                    return this.lengthField;
                }
                set
                {
                    this.lengthField = value;
                }
            }

            public string Width
            {
                get
                {
                    return this.widthField;
                }
                set
                {
                    this.widthField = value;
                }
            }

            public string Stories
            {
                get
                {
                    return this.storiesField;
                }
                set
                {
                    this.storiesField = value;
                }
            }

            public string Description
            {
                get
                {
                    return this.descriptionField;
                }
                set
                {
                    this.descriptionField = value;
                }
            }
        }

        /// <summary>
        /// Version record keyed by VersionID and tied to both a property and an assessment.
        /// SDEVersion is decimal, so text such as 2.1 parses, while an empty element throws.
        /// </summary>
        [XmlType(AnonymousType = true)]
        public class NewDataSetTblSDEVersions
        {

            private string versionIDField;

            private string propertyIDField;

            private string assessmentIDField;

            private decimal sDEVersionField;

            public string VersionID
            {
                get
                {
                    return this.versionIDField;
                }
                set
                {
                    this.versionIDField = value;
                }
            }

            /// <summary>
            /// PropertyID is a string here, while InspectionViewModel holds PropertyID as a Guid.
            /// Moving the value across therefore needs a parse that can fail on malformed text.
            /// </summary>
            public string PropertyID
            {
                get
                {
                    return this.propertyIDField;
                }
                set
                {
                    this.propertyIDField = value;
                }
            }

            public string AssessmentID
            {
                get
                {
                    return this.assessmentIDField;
                }
                set
                {
                    this.assessmentIDField = value;
                }
            }

            public decimal SDEVersion
            {
                get
                {
                    return this.sDEVersionField;
                }
                set
                {
                    this.sDEVersionField = value;
                }
            }
        }
    }
}
