/*
 * Defines the object shape that XmlSerializer uses for a summary document listing many properties
 * and their assessments. The root NewDataSet holds two arrays, and each item comes from a repeated
 * element directly under the root. The item classes are field-plus-property holders with no logic.
 * Almost every value, including dates and percentages, stays as text for the caller to interpret.
 */
using System.Xml.Serialization;

namespace BLL.ViewModel
{
    /// <summary>
    /// Only an enclosing class. The serializer is created for the nested NewDataSet type.
    /// </summary>
    public class XMLSummaryDataViewModel
    {
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
        public class NewDataSet
        {
            /// <summary>
            /// Arrays rather than single objects, so any number of Properties and Assessments
            /// elements can appear. Nothing in this class links an assessment to a property.
            /// </summary>
            private NewDataSetProperties[] propertiesField;

            private NewDataSetAssessments[] assessmentsField;

            /// <summary>
            /// XmlElement("Properties") makes each array item a Properties element placed straight
            /// under the root, with no wrapping container element. For example, three Properties
            /// elements read into an array of length 3.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Properties")]
            public NewDataSetProperties[] Properties
            {
                get
                {
                    return this.propertiesField;
                }
                set
                {
                    this.propertiesField = value;
                }
            }

            /// <summary>
            /// The same flat mapping, using the element name Assessments.
            /// </summary>
            [System.Xml.Serialization.XmlElementAttribute("Assessments")]
            public NewDataSetAssessments[] Assessments
            {
                get
                {
                    return this.assessmentsField;
                }
                set
                {
                    this.assessmentsField = value;
                }
            }
        }

        /// <summary>
        /// One summary entry per property. Every value is a string except the overwrite flag.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetProperties
        {

            private string propertyIDField;

            private string streetAddressField;

            /// <summary>
            /// A bool parsed from XML boolean text, and an absent element reads as false. The tag
            /// IsOverwriteable differs from IsOverWritable in XMLPropertyData, so the two documents
            /// use different elements for their flags.
            /// </summary>
            private bool isOverwriteableField;

            private string dateOfLastModificationField;

            /// <summary>
            /// Free text with no conversion; nothing in this class checks what it refers to.
            /// </summary>
            private string fileReferenceField;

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

            public string StreetAddress
            {
                get
                {
                    return this.streetAddressField;
                }
                set
                {
                    this.streetAddressField = value;
                }
            }

            public bool IsOverwriteable
            {
                get
                {
                    return this.isOverwriteableField;
                }
                set
                {
                    this.isOverwriteableField = value;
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

            public string FileReference
            {
                get
                {
                    return this.fileReferenceField;
                }
                set
                {
                    this.fileReferenceField = value;
                }
            }
        }

        /// <summary>
        /// One assessment entry. Like the property entry, each value is stored without validation.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetAssessments
        {

            /// <summary>
            /// A plain string. Nothing here matches it against NewDataSetProperties.PropertyID, so
            /// pairing assessments with properties is left to whoever reads the arrays.
            /// </summary>
            private string aPropertyIDField;

            private string assessmentIDField;

            private string inspectorField;

            /// <summary>
            /// DateOfDamage, DateOfAssessment and DateOfLastModification are text. Their format is
            /// not checked on reading, and comparing them as dates needs parsing first.
            /// </summary>
            private string dateOfDamageField;

            private string causeOfDamageField;

            private string dateOfAssessmentField;

            /// <summary>
            /// Text as well. Comparing values as strings orders "9" after "10", so numeric checks
            /// need a parse first, and that parse can fail on non-numeric content.
            /// </summary>
            private string percentDamagedField;

            /// <summary>
            /// Typed as object, so the serializer does not convert it to bool. Callers have to
            /// inspect whatever the serializer stored rather than cast it straight to bool.
            /// </summary>
            private object isCompleteField;

            private string dateOfLastModificationField;

            /// <summary>
            /// FileReferenceA is a different element name from FileReference on the property entry,
            /// so each class reads its own tag.
            /// </summary>
            private string fileReferenceAField;

            public string APropertyID
            {
                get
                {
                    return this.aPropertyIDField;
                }
                set
                {
                    this.aPropertyIDField = value;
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

            public string Inspector
            {
                get
                {
                    return this.inspectorField;
                }
                set
                {
                    this.inspectorField = value;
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

            public object IsComplete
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

            public string FileReferenceA
            {
                get
                {
                    return this.fileReferenceAField;
                }
                set
                {
                    this.fileReferenceAField = value;
                }
            }
        }


    }
}
