/*
 * Defines the object shape that XmlSerializer reads and writes for a single property's data
 * document. NewDataSet is the root and holds one object per section: property, property address,
 * owner address, NFIP info, adjustments and square footage. Each nested class is a plain
 * field-plus-property holder with no logic. Element names come from the public property names, so
 * renaming a property changes which XML element it binds to. Most numbers and dates stay as text
 * for the caller to parse, while the ID fields are nullable ints that the serializer converts.
 */
using System;
using System.Xml.Serialization;

namespace BLL.ViewModel
{

    /// <summary>
    /// Only an enclosing class with no members of its own. The serializer has to be built for the
    /// nested type, for example new XmlSerializer(typeof(XMLPropertyData.NewDataSet)).
    /// </summary>
    public class XMLPropertyData
    {
        /// <summary>
        /// AnonymousType marks the schema type as anonymous, and XmlRoot makes this class the
        /// document root. IsNullable = false means a null root is not written out with xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
        public class NewDataSet
        {

            /// <summary>
            /// One field per section, each a single object rather than an array, so this root holds
            /// at most one object per section. A section missing from the XML leaves its field
            /// null, so readers must check before dereferencing. XmlSerializer ignores these
            /// private fields and maps only the public properties.
            /// </summary>
            private NewDataSetTblProperty tblPropertyField;

            private NewDataSetTblPropertyAddress tblPropertyAddressField;

            private NewDataSetTblOwnerAddress tblOwnerAddressField;

            private NewDataSetTblNFIPInfo tblNFIPInfoField;

            private NewDataSetTblAdjustments tblAdjustmentsField;

            private NewDataSetTblSquareFoot_Property tblSquareFoot_PropertyField;

            /// <summary>
            /// Each accessor here and in the nested classes only reads or writes its backing field.
            /// There is no validation, so whatever the serializer or a caller assigns, null
            /// included, is stored as is.
            /// </summary>
            public NewDataSetTblProperty tblProperty
            {
                get
                {
                    return this.tblPropertyField;
                }
                set
                {
                    this.tblPropertyField = value;
                }
            }

            public NewDataSetTblPropertyAddress tblPropertyAddress
            {
                get
                {
                    return this.tblPropertyAddressField;
                }
                set
                {
                    this.tblPropertyAddressField = value;
                }
            }

            public NewDataSetTblOwnerAddress tblOwnerAddress
            {
                get
                {
                    return this.tblOwnerAddressField;
                }
                set
                {
                    this.tblOwnerAddressField = value;
                }
            }

            public NewDataSetTblNFIPInfo tblNFIPInfo
            {
                get
                {
                    return this.tblNFIPInfoField;
                }
                set
                {
                    this.tblNFIPInfoField = value;
                }
            }

            public NewDataSetTblAdjustments tblAdjustments
            {
                get
                {
                    return this.tblAdjustmentsField;
                }
                set
                {
                    this.tblAdjustmentsField = value;
                }
            }

            /// <summary>
            /// The only section whose main value is a real number type rather than text or an ID.
            /// See NewDataSetTblSquareFoot_Property.
            /// </summary>
            public NewDataSetTblSquareFoot_Property tblSquareFoot_Property
            {
                get
                {
                    return this.tblSquareFoot_PropertyField;
                }
                set
                {
                    this.tblSquareFoot_PropertyField = value;
                }
            }
        }

        /// <summary>
        /// Core property section. PropertyID and OriginalDatabaseID are strings here, while
        /// PropertyViewModel.PropertyID is a Guid, so moving between the two needs a parse that
        /// fails on text that is not a GUID.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetTblProperty
        {

            private string propertyIDField;

            private string originalDatabaseIDField;

            /// <summary>
            /// ResidenceTypeID, StoriesID, StructureUseID and QualityID are Nullable&lt;int&gt;. An
            /// absent element leaves null, but element text that is not an integer makes
            /// deserialization throw rather than yield null.
            /// </summary>
            private Nullable<int> residenceTypeIDField;

            private Nullable<int> storiesIDField;

            private Nullable<int> structureUseIDField;

            private Nullable<int> qualityIDField;

            private string parcelNumberField;

            private string lotNumberField;

            private string subdivisionField;

            /// <summary>
            /// YearOfConstruction, Longitude, Latitude and FloorElevation are kept as raw text, so
            /// the serializer accepts any content. PropertyViewModel holds its YearOfConstruction,
            /// Latitude and Longitude as nullable numbers, so converting into it happens elsewhere
            /// and can fail there.
            /// </summary>
            private string yearOfConstructionField;

            private string longitudeField;

            private string latitudeField;

            private string datumField;

            private string structureTypeField;

            private string floorElevationField;

            private string residenceInformationField;

            /// <summary>
            /// A plain bool. An absent element reads as false. The serializer accepts only XML
            /// boolean text (true, false, 1, 0) and throws on anything else, such as "yes".
            /// </summary>
            private bool isOverWritableField;

            /// <summary>
            /// Stored as text, not DateTime, so no date format is enforced on reading. Comparing
            /// two of these as dates needs parsing first.
            /// </summary>
            private string dateOfLastModificationField;

            /// <summary>
            /// No XmlElement attribute, so the element name is exactly PropertyID. Every section
            /// class has its own PropertyID, and nothing here checks that they match within one
            /// document.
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

            public string OriginalDatabaseID
            {
                get
                {
                    return this.originalDatabaseIDField;
                }
                set
                {
                    this.originalDatabaseIDField = value;
                }
            }

            public Nullable<int> ResidenceTypeID
            {
                get
                {
                    return this.residenceTypeIDField;
                }
                set
                {
                    this.residenceTypeIDField = value;
                }
            }

            public Nullable<int> StoriesID
            {
                get
                {
                    return this.storiesIDField;
                }
                set
                {
                    this.storiesIDField = value;
                }
            }

            public Nullable<int> StructureUseID
            {
                get
                {
                    return this.structureUseIDField;
                }
                set
                {
                    this.structureUseIDField = value;
                }
            }

            public Nullable<int> QualityID
            {
                get
                {
                    return this.qualityIDField;
                }
                set
                {
                    this.qualityIDField = value;
                }
            }

            /// <summary>
            /// ParcelNumber, LotNumber and Subdivision pass through as text with no conversion, so
            /// any content is kept.
            /// </summary>
            public string ParcelNumber
            {
                get
                {
                    return this.parcelNumberField;
                }
                set
                {
                    this.parcelNumberField = value;
                }
            }

            public string LotNumber
            {
                get
                {
                    return this.lotNumberField;
                }
                set
                {
                    this.lotNumberField = value;
                }
            }

            public string Subdivision
            {
                get
                {
                    return this.subdivisionField;
                }
                set
                {
                    this.subdivisionField = value;
                }
            }

            public string YearOfConstruction
            {
                get
                {
                    return this.yearOfConstructionField;
                }
                set
                {
                    this.yearOfConstructionField = value;
                }
            }

            public string Longitude
            {
                get
                {
                    return this.longitudeField;
                }
                set
                {
                    this.longitudeField = value;
                }
            }

            public string Latitude
            {
                get
                {
                    return this.latitudeField;
                }
                set
                {
                    this.latitudeField = value;
                }
            }

            public string Datum
            {
                get
                {
                    return this.datumField;
                }
                set
                {
                    this.datumField = value;
                }
            }

            public string StructureType
            {
                get
                {
                    return this.structureTypeField;
                }
                set
                {
                    this.structureTypeField = value;
                }
            }

            public string FloorElevation
            {
                get
                {
                    return this.floorElevationField;
                }
                set
                {
                    this.floorElevationField = value;
                }
            }

            /// <summary>
            /// Free text read independently of ResidenceTypeID; the class does not check that the
            /// two agree.
            /// </summary>
            public string ResidenceInformation
            {
                get
                {
                    return this.residenceInformationField;
                }
                set
                {
                    this.residenceInformationField = value;
                }
            }

            /// <summary>
            /// The element name is IsOverWritable. XMLSummaryDataViewModel spells its flag
            /// IsOverwriteable, and because XML names are case-sensitive, the two classes read
            /// different elements.
            /// </summary>
            public bool IsOverWritable
            {
                get
                {
                    return this.isOverWritableField;
                }
                set
                {
                    this.isOverWritableField = value;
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
        }

        /// <summary>
        /// Address section for the property itself: a first and last name, two address lines, city,
        /// zip, two phone numbers and three lookup IDs.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetTblPropertyAddress
        {
            /// <summary>
            /// PropertyAddressID and PropertyID are both strings. Nothing here checks that
            /// PropertyID equals tblProperty.PropertyID in the same document.
            /// </summary>
            private string propertyAddressIDField;

            private string propertyIDField;

            private string firstNameField;

            private string lastNameField;

            private string addressLine1Field;

            private string addressLine2Field;

            /// <summary>
            /// StreetSuffixID, CountyID and StateID follow the same nullable-int rule as the
            /// property section. StateViewModel.StateID is a non-nullable int, so a null here has
            /// no matching state entry.
            /// </summary>
            private Nullable<int> streetSuffixIDField;

            private Nullable<int> countyIDField;

            private Nullable<int> stateIDField;

            /// <summary>
            /// A string keeps leading zeros that an integer would drop, so a zip starting with 0
            /// survives the round trip.
            /// </summary>
            private string zipField;

            private string cityField;

            private string addressPhoneField;

            /// <summary>
            /// CellPhone appears only in this section. NewDataSetTblOwnerAddress has CareOf and
            /// SameChecked instead.
            /// </summary>
            private string cellPhoneField;

            public string PropertyAddressID
            {
                get
                {
                    return this.propertyAddressIDField;
                }
                set
                {
                    this.propertyAddressIDField = value;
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

            public string FirstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }

            public string LastName
            {
                get
                {
                    return this.lastNameField;
                }
                set
                {
                    this.lastNameField = value;
                }
            }

            /// <summary>
            /// Both address lines are stored exactly as given. Splitting them into the street
            /// fields of PropertyViewModel is not done in this class.
            /// </summary>
            public string AddressLine1
            {
                get
                {
                    return this.addressLine1Field;
                }
                set
                {
                    this.addressLine1Field = value;
                }
            }

            public string AddressLine2
            {
                get
                {
                    return this.addressLine2Field;
                }
                set
                {
                    this.addressLine2Field = value;
                }
            }

            public Nullable<int> StreetSuffixID
            {
                get
                {
                    return this.streetSuffixIDField;
                }
                set
                {
                    this.streetSuffixIDField = value;
                }
            }

            /// <summary>
            /// Only the numeric county ID comes from this section. PropertyViewModel also carries a
            /// County string, which nothing here fills.
            /// </summary>
            public Nullable<int> CountyID
            {
                get
                {
                    return this.countyIDField;
                }
                set
                {
                    this.countyIDField = value;
                }
            }

            public Nullable<int> StateID
            {
                get
                {
                    return this.stateIDField;
                }
                set
                {
                    this.stateIDField = value;
                }
            }

            public string Zip
            {
                get
                {
                    return this.zipField;
                }
                set
                {
                    this.zipField = value;
                }
            }

            public string City
            {
                get
                {
                    return this.cityField;
                }
                set
                {
                    this.cityField = value;
                }
            }

            public string AddressPhone
            {
                get
                {
                    return this.addressPhoneField;
                }
                set
                {
                    this.addressPhoneField = value;
                }
            }

            public string CellPhone
            {
                get
                {
                    return this.cellPhoneField;
                }
                set
                {
                    this.cellPhoneField = value;
                }
            }
        }

        /// <summary>
        /// Owner address section. It is shaped like the property address but has no CellPhone, and
        /// it adds CareOf and SameChecked. This lets one document hold owner and property addresses
        /// that differ.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetTblOwnerAddress
        {
            /// <summary>
            /// OwnerAddressID and PropertyID are strings, as in the property address section.
            /// </summary>
            private string ownerAddressIDField;

            private string propertyIDField;

            private string firstNameField;

            private string lastNameField;

            private string addressLine1Field;

            private string addressLine2Field;

            private Nullable<int> streetSuffixIDField;

            private Nullable<int> countyIDField;

            private Nullable<int> stateIDField;

            private string zipField;

            private string cityField;

            private string addressPhoneField;

            private string careOfField;

            /// <summary>
            /// A non-nullable bool, so an absent SameChecked element reads as false and cannot be
            /// told apart from an explicit false.
            /// </summary>
            private bool sameCheckedField;

            public string OwnerAddressID
            {
                get
                {
                    return this.ownerAddressIDField;
                }
                set
                {
                    this.ownerAddressIDField = value;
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

            public string FirstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }

            public string LastName
            {
                get
                {
                    return this.lastNameField;
                }
                set
                {
                    this.lastNameField = value;
                }
            }

            public string AddressLine1
            {
                get
                {
                    return this.addressLine1Field;
                }
                set
                {
                    this.addressLine1Field = value;
                }
            }

            public string AddressLine2
            {
                get
                {
                    return this.addressLine2Field;
                }
                set
                {
                    this.addressLine2Field = value;
                }
            }

            public Nullable<int> StreetSuffixID
            {
                get
                {
                    return this.streetSuffixIDField;
                }
                set
                {
                    this.streetSuffixIDField = value;
                }
            }

            /// <summary>
            /// The same nullable-int handling as the property address section: absent means null,
            /// and non-integer text throws during reading.
            /// </summary>
            public Nullable<int> CountyID
            {
                get
                {
                    return this.countyIDField;
                }
                set
                {
                    this.countyIDField = value;
                }
            }

            public Nullable<int> StateID
            {
                get
                {
                    return this.stateIDField;
                }
                set
                {
                    this.stateIDField = value;
                }
            }

            public string Zip
            {
                get
                {
                    return this.zipField;
                }
                set
                {
                    this.zipField = value;
                }
            }

            public string City
            {
                get
                {
                    return this.cityField;
                }
                set
                {
                    this.cityField = value;
                }
            }

            public string AddressPhone
            {
                get
                {
                    return this.addressPhoneField;
                }
                set
                {
                    this.addressPhoneField = value;
                }
            }

            public string CareOf
            {
                get
                {
                    return this.careOfField;
                }
                set
                {
                    this.careOfField = value;
                }
            }

            public bool SameChecked
            {
                get
                {
                    return this.sameCheckedField;
                }
                set
                {
                    this.sameCheckedField = value;
                }
            }
        }

        /// <summary>
        /// Flood-related section. FloodWayID and FirmZoneID are nullable ints. FirmPanelNumber,
        /// FirmPanelDate, BaseFloodElevation, Suffix, CommunityName and CommunityID are text.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetTblNFIPInfo
        {
            private string nFIPInfoIDField;

            private string propertyIDField;

            /// <summary>
            /// Property names here do not match PropertyViewModel's; for example, there is no
            /// FIRMZone or RegulatoryFloodway property. Copying between the two therefore cannot
            /// rely on matching names.
            /// </summary>
            private Nullable<int> floodWayIDField;

            private Nullable<int> firmZoneIDField;

            private string firmPanelNumberField;

            /// <summary>
            /// Text here, while PropertyViewModel holds FIRMPanelDate as DateTime?. Converting
            /// needs a date parse, and the caller chooses its format and failure handling.
            /// </summary>
            private string firmPanelDateField;

            private string baseFloodElevationField;

            private string suffixField;

            private string communityNameField;

            /// <summary>
            /// Text, so identifiers with letters or leading zeros pass through unchanged.
            /// </summary>
            private string communityIDField;

            public string NFIPInfoID
            {
                get
                {
                    return this.nFIPInfoIDField;
                }
                set
                {
                    this.nFIPInfoIDField = value;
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

            public Nullable<int> FloodWayID
            {
                get
                {
                    return this.floodWayIDField;
                }
                set
                {
                    this.floodWayIDField = value;
                }
            }

            public Nullable<int> FirmZoneID
            {
                get
                {
                    return this.firmZoneIDField;
                }
                set
                {
                    this.firmZoneIDField = value;
                }
            }

            public string FirmPanelNumber
            {
                get
                {
                    return this.firmPanelNumberField;
                }
                set
                {
                    this.firmPanelNumberField = value;
                }
            }

            public string FirmPanelDate
            {
                get
                {
                    return this.firmPanelDateField;
                }
                set
                {
                    this.firmPanelDateField = value;
                }
            }

            public string BaseFloodElevation
            {
                get
                {
                    return this.baseFloodElevationField;
                }
                set
                {
                    this.baseFloodElevationField = value;
                }
            }

            public string Suffix
            {
                get
                {
                    return this.suffixField;
                }
                set
                {
                    this.suffixField = value;
                }
            }

            public string CommunityName
            {
                get
                {
                    return this.communityNameField;
                }
                set
                {
                    this.communityNameField = value;
                }
            }

            public string CommunityID
            {
                get
                {
                    return this.communityIDField;
                }
                set
                {
                    this.communityIDField = value;
                }
            }
        }

        /// <summary>
        /// Adjustments section. Every building-feature choice is a nullable int ID, including
        /// SprinklerID and ConveyanceID, whereas PropertyViewModel holds SprinklerSystem and
        /// Conveyance as bools. Any code converting between them has to decide how an ID becomes
        /// true or false.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetTblAdjustments
        {
            /// <summary>
            /// AdjustmentsID and PropertyID stay strings, like the keys of the other sections.
            /// </summary>
            private string adjustmentsIDField;

            private string propertyIDField;

            /// <summary>
            /// FoundationID, RoofingID, SuperStructureID and ExteriorFinishID end in ID, not TypeID
            /// as PropertyViewModel's fields do. A name-based copy would miss them.
            /// </summary>
            private Nullable<int> foundationIDField;

            private Nullable<int> roofingIDField;

            private Nullable<int> superStructureIDField;

            private Nullable<int> hVACIDField;

            private Nullable<int> sprinklerIDField;

            private Nullable<int> conveyanceIDField;

            private Nullable<int> exteriorFinishIDField;

            /// <summary>
            /// StoryID here and StoriesID on NewDataSetTblProperty are separate elements in
            /// separate sections, and the serializer fills each one independently.
            /// </summary>
            private Nullable<int> storyIDField;

            public string AdjustmentsID
            {
                get
                {
                    return this.adjustmentsIDField;
                }
                set
                {
                    this.adjustmentsIDField = value;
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

            public Nullable<int> FoundationID
            {
                get
                {
                    return this.foundationIDField;
                }
                set
                {
                    this.foundationIDField = value;
                }
            }

            public Nullable<int> RoofingID
            {
                get
                {
                    return this.roofingIDField;
                }
                set
                {
                    this.roofingIDField = value;
                }
            }

            public Nullable<int> SuperStructureID
            {
                get
                {
                    return this.superStructureIDField;
                }
                set
                {
                    this.superStructureIDField = value;
                }
            }

            /// <summary>
            /// The backing field is hVACIDField, but the element name comes from this property, so
            /// the XML tag is HVACID.
            /// </summary>
            public Nullable<int> HVACID
            {
                get
                {
                    return this.hVACIDField;
                }
                set
                {
                    this.hVACIDField = value;
                }
            }

            public Nullable<int> SprinklerID
            {
                get
                {
                    return this.sprinklerIDField;
                }
                set
                {
                    this.sprinklerIDField = value;
                }
            }

            public Nullable<int> ConveyanceID
            {
                get
                {
                    return this.conveyanceIDField;
                }
                set
                {
                    this.conveyanceIDField = value;
                }
            }

            public Nullable<int> ExteriorFinishID
            {
                get
                {
                    return this.exteriorFinishIDField;
                }
                set
                {
                    this.exteriorFinishIDField = value;
                }
            }

            public Nullable<int> StoryID
            {
                get
                {
                    return this.storyIDField;
                }
                set
                {
                    this.storyIDField = value;
                }
            }
        }

        /// <summary>
        /// Square-footage section with a single total. Unlike the numbers kept as text elsewhere,
        /// TotalSquareFoot is a real decimal. The serializer parses it with culture-independent XML
        /// rules, so 1250.5 reads correctly and 1250,5 makes deserialization throw.
        /// </summary>
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
        public class NewDataSetTblSquareFoot_Property
        {
            private string squareFootIDField;

            private string propertyIDField;

            /// <summary>
            /// Non-nullable, so an absent TotalSquareFoot element leaves 0, which looks the same as
            /// a recorded zero.
            /// </summary>
            private decimal totalSquareFootField;

            /// <summary>
            /// SquareFootID and PropertyID are strings like every other section key, so no format
            /// is enforced on them.
            /// </summary>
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

            public decimal TotalSquareFoot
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

    }
}
