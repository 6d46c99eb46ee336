-- SDEDatabase: the Access database of garvoBex as a script (SQLite dialect, read by the OLE DB stand-in). Column types
-- follow Access: GUID (Replication ID), DATETIME, YESNO (True = -1), DECIMAL (Currency/Decimal), DOUBLE, INTEGER (Long),
-- TEXT (compared without case, as Jet does).

CREATE TABLE Property (
    PropertyID GUID COLLATE NOCASE PRIMARY KEY,
    BaseCostPerSqFt TEXT COLLATE NOCASE, BFE DECIMAL, City TEXT COLLATE NOCASE, Conveyance INTEGER, CountyID INTEGER,
    ExteriorFinishTypeID INTEGER, FIRMPanelDate DATETIME, FIRMPanelNumber TEXT COLLATE NOCASE, FIRMZone INTEGER,
    FirstFloorElevation DECIMAL, FoundationTypeID INTEGER, HVACTypeID INTEGER, ImportDate DATETIME, Latitude DECIMAL,
    Longitude DECIMAL, LotNumber TEXT COLLATE NOCASE, NFIPCID TEXT COLLATE NOCASE, NFIPCommunityName TEXT COLLATE NOCASE,
    OwnerFirstName TEXT COLLATE NOCASE, OwnerLastName TEXT COLLATE NOCASE, PanelSuffix TEXT COLLATE NOCASE,
    ParcelNumber TEXT COLLATE NOCASE, RegulatoryFloodway INTEGER, ResidenceTypeID INTEGER, RoofCoveringTypeID INTEGER,
    SprinklerSystem INTEGER, SquareFootage DECIMAL, StateID INTEGER, StoryTypeID INTEGER, StreetName TEXT COLLATE NOCASE,
    StreetNumber TEXT COLLATE NOCASE, StreetSuffixID INTEGER, StructureInformation TEXT COLLATE NOCASE,
    StructureQualityID INTEGER, StructureShapeID INTEGER, StructureTypeID INTEGER, StructureUseID INTEGER,
    Subdivision TEXT COLLATE NOCASE, SuperStructureTypeID INTEGER, TeamName TEXT COLLATE NOCASE, YearOfConstruction INTEGER,
    ZipCode TEXT COLLATE NOCASE, Active YESNO NOT NULL DEFAULT 0,
    MailingOwnerFirstName TEXT COLLATE NOCASE, MailingOwnerLastName TEXT COLLATE NOCASE, MailingStreetName TEXT COLLATE NOCASE,
    MailingStreetNumber TEXT COLLATE NOCASE, MailingStreetSuffixID INTEGER, MailingZipCode TEXT COLLATE NOCASE,
    MailingCity TEXT COLLATE NOCASE, MailingStateID INTEGER, MailingCountyID INTEGER, MailingPhoneNumber TEXT COLLATE NOCASE,
    MailingCareOf TEXT COLLATE NOCASE, PhoneNumber TEXT COLLATE NOCASE, CellPhone TEXT COLLATE NOCASE, Datum TEXT COLLATE NOCASE,
    CommunityInformation TEXT COLLATE NOCASE, LastUpdate DATETIME
);

CREATE TABLE Assessment (
    AssessmentID GUID COLLATE NOCASE PRIMARY KEY,
    CauseofDamageID INTEGER, DateofInspection DATETIME, DateDamageOccurred DATETIME, DepreciationRatingID INTEGER,
    DepreciationValue DECIMAL, DepthOfFlood DECIMAL, DepthOfFloodAboveFFE DECIMAL, DurationOfFlood DECIMAL,
    DurationOfFloodUnitsID INTEGER, GeographicAdjustment DECIMAL, InspectorName TEXT COLLATE NOCASE,
    InspectorPhoneNumber TEXT COLLATE NOCASE, PhysicalDamage YESNO NOT NULL DEFAULT 0, PropertyID GUID COLLATE NOCASE,
    Active YESNO NOT NULL DEFAULT 0, PercentDamage DECIMAL, UndeterminedDamageTypeID INTEGER, BaseCost DECIMAL,
    CostData TEXT COLLATE NOCASE, CostDataDate DATETIME, MarketAppraisal DECIMAL, TaxAssessedValue DECIMAL,
    FactorAdjustment DECIMAL, ContractorEstimate DECIMAL, CommunityEstimate DECIMAL, ExistingImprovementPercent DECIMAL,
    ValueOfBuildingID INTEGER, CostOfRepairsID INTEGER, CauseOfDamageDescription TEXT COLLATE NOCASE,
    DepreciationExplanation TEXT COLLATE NOCASE, ReplacementCost DECIMAL, ComputedDamages DECIMAL,
    ComputedActualCashValue DECIMAL, RepairReconstructPercent DECIMAL, DamageMessage TEXT COLLATE NOCASE,
    TotalReplacementCost DECIMAL, TotalEstimatedDamages DECIMAL, ReplacementCostSqFt DECIMAL, TotalAdjustments DECIMAL,
    LastUpdate DATETIME
);

CREATE TABLE Attachment (
    AttachmentID INTEGER PRIMARY KEY AUTOINCREMENT, AttachmentType TEXT COLLATE NOCASE, DefaultImage YESNO NOT NULL DEFAULT 0,
    Description TEXT COLLATE NOCASE, FileName TEXT COLLATE NOCASE, AssessmentID GUID COLLATE NOCASE, Active YESNO NOT NULL DEFAULT 0
);

CREATE TABLE AdditionalAdjustment (
    AdditionalAdjustmentID GUID COLLATE NOCASE DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    AssessmentID GUID COLLATE NOCASE, AdjustmentName TEXT COLLATE NOCASE, Quantity DECIMAL, UnitCost DECIMAL, TotalCost DECIMAL, zOrder INTEGER
);

CREATE TABLE CostAdjustmentResult (
    ResultID GUID COLLATE NOCASE DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    CostAdjustmentLookupID INTEGER, AssessmentID GUID COLLATE NOCASE, Quantity DECIMAL, UnitCost DECIMAL, TotalCost DECIMAL, Units TEXT COLLATE NOCASE
);

CREATE TABLE ElementPercentage (
    ElementID GUID COLLATE NOCASE, AssessmentID GUID COLLATE NOCASE, CalcID INTEGER, ElementName TEXT COLLATE NOCASE,
    ElementPercentage DECIMAL, ItemCost TEXT COLLATE NOCASE, DamageValues TEXT COLLATE NOCASE, UserDamage DECIMAL
);

CREATE TABLE CustomField (
    CustomFieldID GUID COLLATE NOCASE PRIMARY KEY, CustomField TEXT COLLATE NOCASE, DateOfLastMod DATETIME,
    IsDefault YESNO NOT NULL DEFAULT 0, isUnique YESNO NOT NULL DEFAULT 0, OriginalDatabaseID TEXT COLLATE NOCASE, zOrder INTEGER
);

CREATE TABLE CustomField_Results (
    CustomFieldID GUID COLLATE NOCASE, ObjectIdentifier GUID COLLATE NOCASE, Result TEXT COLLATE NOCASE,
    ResultType TEXT COLLATE NOCASE, zOrder INTEGER
);

CREATE TABLE Shapes (
    ShapeID INTEGER PRIMARY KEY AUTOINCREMENT, PropertyID GUID COLLATE NOCASE, ShapeType TEXT COLLATE NOCASE, TotalSqFt DECIMAL,
    LengthA DECIMAL, LengthB DECIMAL, LengthC DECIMAL, LengthD DECIMAL, WidthA DECIMAL, WidthB DECIMAL, WidthC DECIMAL, WidthD DECIMAL,
    StoriesA INTEGER, StoriesB INTEGER, StoriesC INTEGER,
    DescriptionA TEXT COLLATE NOCASE, DescriptionB TEXT COLLATE NOCASE, DescriptionC TEXT COLLATE NOCASE
);

CREATE TABLE StructureShape (StructureShapeID INTEGER PRIMARY KEY AUTOINCREMENT, PropertyID GUID COLLATE NOCASE);

CREATE TABLE [Default] (
    DefaultValueID INTEGER, BFE TEXT COLLATE NOCASE, BaseCost DECIMAL, CauseOfDamage TEXT COLLATE NOCASE, City TEXT COLLATE NOCASE,
    CommunityUse TEXT COLLATE NOCASE, CostDataDate TEXT COLLATE NOCASE, CostDataRef TEXT COLLATE NOCASE, County INTEGER,
    DateDamagedOccurred TEXT COLLATE NOCASE, DateOfFirmPanel TEXT COLLATE NOCASE, DateOfInspection TEXT COLLATE NOCASE,
    Datum TEXT COLLATE NOCASE, DurationOfFlood TEXT COLLATE NOCASE, DurationOfFloodUnit TEXT COLLATE NOCASE,
    FirmPanelNumber TEXT COLLATE NOCASE, FirmZone INTEGER, InspectedBy TEXT COLLATE NOCASE, InspectedPhone TEXT COLLATE NOCASE,
    LocalMultiplier TEXT COLLATE NOCASE, NFIPCommunityID TEXT COLLATE NOCASE, NFIPCommunityName TEXT COLLATE NOCASE,
    RegulatoryFloodway INTEGER, State INTEGER, Suffix TEXT COLLATE NOCASE, YearOfConstruction TEXT COLLATE NOCASE, Zip TEXT COLLATE NOCASE
);

CREATE TABLE EnterpriseImportSettings (
    EIS_ID INTEGER PRIMARY KEY AUTOINCREMENT, EISGuid TEXT COLLATE NOCASE, EISName TEXT COLLATE NOCASE,
    AddressLine1 TEXT COLLATE NOCASE, AddressLine1Parsing TEXT COLLATE NOCASE, AddressLine2 TEXT COLLATE NOCASE,
    AddressLine2Parsing TEXT COLLATE NOCASE, ApartmentUnit TEXT COLLATE NOCASE, BFE TEXT COLLATE NOCASE, City TEXT COLLATE NOCASE,
    County TEXT COLLATE NOCASE, DateOfFirmPanel TEXT COLLATE NOCASE, Datum TEXT COLLATE NOCASE, FFE TEXT COLLATE NOCASE,
    FirmPanel TEXT COLLATE NOCASE, FirmZone TEXT COLLATE NOCASE, Latitude TEXT COLLATE NOCASE, Longitude TEXT COLLATE NOCASE,
    LotNum TEXT COLLATE NOCASE, NFIPID TEXT COLLATE NOCASE, NFIPName TEXT COLLATE NOCASE, NFIPSuffix TEXT COLLATE NOCASE,
    OwnersFirstName TEXT COLLATE NOCASE, OwnersFirstNameParsing TEXT COLLATE NOCASE, OwnersLastName TEXT COLLATE NOCASE,
    OwnersLastNameParsing TEXT COLLATE NOCASE, ParcelNum TEXT COLLATE NOCASE, PhoneNumber TEXT COLLATE NOCASE,
    PostGeoDir TEXT COLLATE NOCASE, RegFloodway TEXT COLLATE NOCASE, State TEXT COLLATE NOCASE, StreetSuffix TEXT COLLATE NOCASE,
    StreetSuffixParsing TEXT COLLATE NOCASE, StructureType TEXT COLLATE NOCASE, Subdivision TEXT COLLATE NOCASE,
    TotalSqFt TEXT COLLATE NOCASE, YrOfCon TEXT COLLATE NOCASE, Zip TEXT COLLATE NOCASE
);

CREATE TABLE UserDefault (
    UserDefaultID INTEGER PRIMARY KEY, LatLong YESNO NOT NULL DEFAULT 0, AutoSpellCheck YESNO NOT NULL DEFAULT 0, UseDefaults YESNO NOT NULL DEFAULT 0
);

CREATE TABLE ValidationRule (
    ValidationID INTEGER PRIMARY KEY, AssessmentType TEXT COLLATE NOCASE, ControlName TEXT COLLATE NOCASE, FieldName TEXT COLLATE NOCASE,
    PinColor TEXT COLLATE NOCASE, PinMessage TEXT COLLATE NOCASE, Tab TEXT COLLATE NOCASE, ValidationRule TEXT COLLATE NOCASE,
    ValidationType TEXT COLLATE NOCASE, ValidationTypeID INTEGER, ModelName TEXT COLLATE NOCASE
);

CREATE TABLE Lookup (
    LookupID INTEGER PRIMARY KEY, LookupTypeID INTEGER, LookupFieldName TEXT COLLATE NOCASE, LookupValue1 TEXT COLLATE NOCASE,
    LookupValue2 TEXT COLLATE NOCASE, zOrder INTEGER, OldID INTEGER
);

-- depreciation of a rating (Lookup type 24) by structure type, story and use; 0 stands for any story or use
CREATE TABLE Depreciation (
    LookupID INTEGER, StructureTypeID INTEGER, StoryTypeID INTEGER, StructureUseID INTEGER, DepreciationValue TEXT COLLATE NOCASE
);

CREATE TABLE State (StateID INTEGER PRIMARY KEY, StateAbb TEXT COLLATE NOCASE, State TEXT COLLATE NOCASE);

CREATE TABLE County (CountyID INTEGER PRIMARY KEY, County TEXT COLLATE NOCASE, StateID INTEGER);

CREATE TABLE StreetSuffixAbbreviation (
    StreetSuffixAbbreviationID INTEGER PRIMARY KEY, StreetSuffixAbbreviation TEXT COLLATE NOCASE, StreetSuffixID INTEGER
);

CREATE TABLE LatLongValidation (StateID INTEGER PRIMARY KEY, LatMax DOUBLE, LatMin DOUBLE, LongMax DOUBLE, LongMin DOUBLE);

CREATE TABLE Notes (NoteID GUID COLLATE NOCASE PRIMARY KEY, Notes TEXT COLLATE NOCASE, NoteName TEXT COLLATE NOCASE, Active YESNO NOT NULL DEFAULT 0);

CREATE TABLE DatabaseInfo (
    DataBaseID GUID COLLATE NOCASE PRIMARY KEY, DataBaseName TEXT COLLATE NOCASE, DataBaseType TEXT COLLATE NOCASE,
    ServerConnectionString TEXT COLLATE NOCASE
);

CREATE TABLE Manage (ID INTEGER PRIMARY KEY, MUA INTEGER, MUADateTime DATETIME);

CREATE TABLE LastFiveAssessments (
    AssessmentID GUID COLLATE NOCASE PRIMARY KEY, PropertyID GUID COLLATE NOCASE, StreetAddress TEXT COLLATE NOCASE,
    StructureType TEXT COLLATE NOCASE, LastUpdate DATETIME
);


INSERT INTO Lookup (LookupID, LookupTypeID, LookupFieldName, LookupValue1, LookupValue2, zOrder, OldID) VALUES
(1, 1, 'No Elevator', NULL, NULL, 1, 1),
(2, 1, 'Elevator', NULL, NULL, 2, 2),
(4, 2, 'Foundation', NULL, NULL, 1, 1),
(5, 2, 'Superstructure', NULL, NULL, 2, 2),
(6, 2, 'Roof Covering', NULL, NULL, 3, 3),
(7, 2, 'Exterior Finish', NULL, NULL, 4, 4),
(8, 2, 'Interior Finish', NULL, NULL, 5, 5),
(9, 2, 'Doors and Windows', NULL, NULL, 6, 6),
(10, 2, 'Cabinets and Countertops', NULL, NULL, 7, 7),
(11, 2, 'Floor Finish', NULL, NULL, 8, 8),
(12, 2, 'Plumbing', NULL, NULL, 9, 9),
(13, 2, 'Electrical', NULL, NULL, 10, 10),
(14, 2, 'Appliances', NULL, NULL, 11, 11),
(15, 2, 'HVAC', NULL, NULL, 12, 12),
(16, 2, 'Skirting / Forms Piers', NULL, NULL, 13, 13),
(17, 2, 'Interiors', NULL, NULL, 14, 19),
(20, 3, 'Flood', NULL, NULL, 1, 1),
(21, 3, 'Flood and Wind', NULL, NULL, 2, 2),
(22, 3, 'Wind', NULL, NULL, 3, 3),
(23, 3, 'Fire', NULL, NULL, 4, 4),
(24, 3, 'Other', NULL, NULL, 5, 5),
(25, 4, 'Siding', NULL, NULL, 1, 1),
(27, 5, 'A', NULL, NULL, 1, 1),
(28, 5, 'AE', NULL, NULL, 2, 2),
(29, 5, 'VE', NULL, NULL, 3, 3),
(30, 5, 'X', NULL, NULL, 4, 4),
(31, 6, 'Yes', NULL, NULL, 1, 1),
(32, 6, 'No', NULL, NULL, 2, 2),
(33, 7, 'Slab on Grade', NULL, NULL, 1, 1),
(35, 8, 'Central Air', NULL, NULL, 1, 1),
(37, 9, 'Economy', NULL, NULL, 1, 1),
(38, 9, 'Average', NULL, NULL, 2, 2),
(39, 9, 'Good', NULL, NULL, 3, 3),
(63, 10, 'Porch', 'Sq Ft', '1', 1, 1),
(64, 10, 'Garage', 'Sq Ft', '1', 2, 2),
(65, 10, 'Fireplace', 'Each', '1', 3, 3),
(66, 10, 'Tie-Downs', 'Each', '1:94', 4, 4),
(67, 10, 'Elevator Stop', 'Each', '2', 5, 5),
(68, 10, 'Loading Dock', 'Sq Ft', '2', 6, 6),
(93, 11, 'Single Family', NULL, NULL, 1, 1),
(94, 11, 'Manufactured Home', NULL, NULL, 2, 2),
(40, 12, 'Asphalt Shingles', NULL, NULL, 1, 1),
(42, 13, 'No Sprinkler System', NULL, NULL, 1, 1),
(43, 13, 'Sprinkler System', NULL, NULL, 2, 2),
(44, 14, 'One Story', 'Residential', NULL, 1, 1),
(45, 14, 'Two Story', 'Residential', NULL, 2, 2),
(101, 14, 'Low Rise (1-3 Stories)', 'Non-Residential', NULL, 3, 3),
(102, 14, 'High Rise (4+ Stories)', 'Non-Residential', NULL, 4, 4),
(46, 15, 'Office', '101,102', NULL, 1, 1),
(47, 15, 'Retail', '101,102', NULL, 2, 2),
(48, 16, 'Wood Frame', NULL, NULL, 1, 1),
(134, 17, 'Structure Type', NULL, NULL, 1, 1),
(135, 17, 'NFIP Community No.', NULL, NULL, 2, 2),
(136, 17, 'FIRM Panel No.', NULL, NULL, 3, 3),
(137, 17, 'Owner''s Last Name', NULL, NULL, 4, 4),
(138, 17, 'Address', NULL, NULL, 5, 5),
(139, 17, 'City', NULL, NULL, 6, 6),
(140, 17, 'County', NULL, NULL, 7, 7),
(141, 17, 'Zip', NULL, NULL, 8, 8),
(143, 18, 'Owner Name', NULL, NULL, 1, 1),
(144, 18, 'Street', NULL, NULL, 2, 2),
(145, 18, 'City', NULL, NULL, 3, 3),
(146, 18, 'Community Name', NULL, NULL, 4, 4),
(147, 18, 'Zip', NULL, NULL, 5, 5),
(148, 18, 'County', NULL, NULL, 6, 6),
(149, 18, 'NFIP Number', NULL, NULL, 7, 7),
(150, 18, 'FIRM Panel Number', NULL, NULL, 8, 8),
(355, 18, 'Inspector', NULL, NULL, 9, 9),
(356, 18, 'Parcel Number', NULL, NULL, 10, 10),
(357, 18, 'Lot Number', NULL, NULL, 11, 11),
(400, 19, 'Owner First Name', 'Property', 'OwnerFirstName', 1, 1),
(401, 19, 'Owner Last Name', 'Property', 'OwnerLastName', 2, 1),
(402, 19, 'City', 'Property', 'City', 3, 1),
(403, 19, 'Zip Code', 'Property', 'ZipCode', 4, 1),
(404, 19, 'NFIP Community Name', 'Property', 'NFIPCommunityName', 5, 1),
(405, 19, 'NFIP Community ID', 'Property', 'NFIPCID', 6, 1),
(406, 19, 'Year of Construction', 'Property', 'YearOfConstruction', 7, 2),
(407, 19, 'BFE', 'Property', 'BFE', 8, 3),
(408, 19, 'Inspector Name', 'Assessment', 'InspectorName', 9, 1),
(409, 19, 'Base Cost', 'Assessment', 'BaseCost', 10, 3),
(410, 19, 'Date of Inspection', 'Assessment', 'DateofInspection', 11, 4),
(50, 20, 'Street', NULL, NULL, 1, 1),
(51, 20, 'Avenue', NULL, NULL, 2, 2),
(52, 20, 'Road', NULL, NULL, 3, 3),
(53, 20, 'Drive', NULL, NULL, 4, 4),
(54, 20, 'Lane', NULL, NULL, 5, 5),
(55, 20, 'Court', NULL, NULL, 6, 6),
(56, 20, 'Boulevard', NULL, NULL, 7, 7),
(58, 21, 'Hours', NULL, NULL, 1, 1),
(59, 21, 'Days', NULL, NULL, 2, 2),
(60, 22, 'Undetermined - No Access', '1.00001', NULL, 1, 1),
(61, 22, 'Undetermined - Structure Removed', '1.00002', NULL, 2, 2),
(62, 22, 'Undetermined - Owner Refused Entry', '1.00003', NULL, 3, 3),
(70, 24, 'Good', NULL, NULL, 1, 1),
(71, 24, 'Average', NULL, NULL, 2, 2),
(72, 24, 'Poor', NULL, NULL, 3, 3),
(389, 24, 'Description', NULL, NULL, 4, 4),
(390, 25, 'Computed Actual Cash Value', NULL, NULL, 1, 1),
(391, 25, 'Professional Market Appraisal', NULL, NULL, 2, 2),
(392, 25, 'Adj. Tax Assessed Value', NULL, NULL, 3, 3),
(393, 26, 'Computed Damages', NULL, NULL, 1, 1),
(394, 26, 'Contractor Estimate', NULL, NULL, 2, 2),
(395, 26, 'Community Estimate', NULL, NULL, 3, 3),
(430, 30, 'First Last', NULL, NULL, 1, 1),
(431, 30, 'Last, First', NULL, NULL, 2, 2),
(432, 31, 'Whole Line', NULL, NULL, 1, 1),
(433, 31, 'Number Name Suffix', NULL, NULL, 2, 2),
(434, 31, 'Number Name', NULL, NULL, 3, 3),
(435, 32, 'Name Suffix', NULL, NULL, 1, 1),
(436, 32, 'Whole Line', NULL, NULL, 2, 2),
(437, 32, 'Number Name Suffix', NULL, NULL, 3, 3),
(438, 32, 'Number Name', NULL, NULL, 4, 4),
(439, 33, 'Whole Value', NULL, NULL, 1, 1),
(440, 33, 'Second Word', NULL, NULL, 2, 2),
(441, 33, 'Third Word', NULL, NULL, 3, 3);

INSERT INTO State (StateID, StateAbb, State) VALUES
(1, 'AL', 'Alabama'),
(2, 'AK', 'Alaska'),
(3, 'AZ', 'Arizona'),
(4, 'AR', 'Arkansas'),
(5, 'CA', 'California'),
(6, 'CO', 'Colorado'),
(7, 'CT', 'Connecticut'),
(8, 'DE', 'Delaware'),
(9, 'DC', 'District of Columbia'),
(10, 'FL', 'Florida'),
(11, 'GA', 'Georgia'),
(12, 'HI', 'Hawaii'),
(13, 'ID', 'Idaho'),
(14, 'IL', 'Illinois'),
(15, 'IN', 'Indiana'),
(16, 'IA', 'Iowa'),
(17, 'KS', 'Kansas'),
(18, 'KY', 'Kentucky'),
(19, 'LA', 'Louisiana'),
(20, 'ME', 'Maine'),
(21, 'MD', 'Maryland'),
(22, 'MA', 'Massachusetts'),
(23, 'MI', 'Michigan'),
(24, 'MN', 'Minnesota'),
(25, 'MS', 'Mississippi'),
(26, 'MO', 'Missouri'),
(27, 'MT', 'Montana'),
(28, 'NE', 'Nebraska'),
(29, 'NV', 'Nevada'),
(30, 'NH', 'New Hampshire'),
(31, 'NJ', 'New Jersey'),
(32, 'NM', 'New Mexico'),
(33, 'NY', 'New York'),
(34, 'NC', 'North Carolina'),
(35, 'ND', 'North Dakota'),
(36, 'OH', 'Ohio'),
(37, 'OK', 'Oklahoma'),
(38, 'OR', 'Oregon'),
(39, 'PA', 'Pennsylvania'),
(40, 'RI', 'Rhode Island'),
(41, 'SC', 'South Carolina'),
(42, 'SD', 'South Dakota'),
(43, 'TN', 'Tennessee'),
(44, 'TX', 'Texas'),
(45, 'UT', 'Utah'),
(46, 'VT', 'Vermont'),
(47, 'VA', 'Virginia'),
(48, 'WA', 'Washington'),
(49, 'WV', 'West Virginia'),
(50, 'WI', 'Wisconsin'),
(51, 'WY', 'Wyoming'),
(52, 'GU', 'Guam'),
(53, 'PR', 'Puerto Rico'),
(54, 'AS', 'American Samoa'),
(55, 'MP', 'Northern Mariana Islands'),
(56, 'VI', 'U.S. Virgin Islands');

INSERT INTO LatLongValidation (StateID, LatMin, LatMax, LongMin, LongMax) VALUES
(1, 30.14, 35.01, -84.89, -88.47),
(2, 51.21, 71.39, -179.99, 179.78),
(3, 31.33, 37.0, -109.04, -114.82),
(4, 33.0, 36.5, -89.64, -94.62),
(5, 32.53, 42.01, -114.13, -124.48),
(6, 36.99, 41.0, -102.04, -109.06),
(7, 40.95, 42.05, -71.78, -73.73),
(8, 38.45, 39.84, -75.04, -75.79),
(9, 38.79, 38.99, -76.91, -77.12),
(10, 24.4, 31.0, -79.97, -87.63),
(11, 30.36, 35.0, -80.84, -85.61),
(12, 18.91, 22.24, -154.81, -160.25),
(13, 41.99, 49.0, -111.04, -117.24),
(14, 36.97, 42.51, -87.49, -91.51),
(15, 37.77, 41.76, -84.78, -88.1),
(16, 40.38, 43.5, -90.14, -96.64),
(17, 36.99, 40.0, -94.59, -102.05),
(18, 36.5, 39.15, -81.96, -89.57),
(19, 28.93, 33.02, -88.82, -94.04),
(20, 43.06, 47.46, -66.95, -71.08),
(21, 37.91, 39.72, -75.05, -79.49),
(22, 41.24, 42.89, -69.93, -73.51),
(23, 41.7, 48.31, -82.41, -90.42),
(24, 43.5, 49.38, -89.49, -97.24),
(25, 30.17, 35.0, -88.1, -91.66),
(26, 35.99, 40.61, -89.1, -95.77),
(27, 44.36, 49.0, -104.04, -116.05),
(28, 40.0, 43.0, -95.31, -104.05),
(29, 35.0, 42.0, -114.04, -120.01),
(30, 42.7, 45.31, -70.61, -72.56),
(31, 38.93, 41.36, -73.89, -75.56),
(32, 31.33, 37.0, -103.0, -109.05),
(33, 40.5, 45.02, -71.86, -79.76),
(34, 33.84, 36.59, -75.46, -84.32),
(35, 45.94, 49.0, -96.55, -104.05),
(36, 38.4, 41.98, -80.52, -84.82),
(37, 33.62, 37.0, -94.43, -103.0),
(38, 41.99, 46.29, -116.46, -124.57),
(39, 39.72, 42.27, -74.69, -80.52),
(40, 41.15, 42.02, -71.12, -71.86),
(41, 32.03, 35.22, -78.54, -83.35),
(42, 42.48, 45.95, -96.44, -104.06),
(43, 34.98, 36.68, -81.65, -90.31),
(44, 25.84, 36.5, -93.51, -106.65),
(45, 36.99, 42.0, -109.04, -114.05),
(46, 42.73, 45.02, -71.46, -73.44),
(47, 36.54, 39.47, -75.24, -83.68),
(48, 45.54, 49.0, -116.92, -124.85),
(49, 37.2, 40.64, -77.72, -82.64),
(50, 42.49, 47.08, -86.25, -92.89),
(51, 40.99, 45.01, -104.05, -111.06),
(52, 13.23, 13.65, 144.62, 144.96),
(53, 17.88, 18.52, -65.22, -67.95),
(54, -11.04, -14.6, -168.14, -171.14),
(55, 14.11, 20.55, 145.12, 146.08),
(56, 17.67, 18.42, -64.56, -65.09);

INSERT INTO County (CountyID, County, StateID) VALUES
(1, 'Miami-Dade', 10),
(2, 'Broward', 10),
(3, 'Monroe', 10),
(4, 'Orleans', 19),
(5, 'Jefferson', 19),
(6, 'Harris', 44),
(7, 'Galveston', 44),
(8, 'Kings', 33),
(9, 'Queens', 33),
(10, 'Charleston', 41);

INSERT INTO StreetSuffixAbbreviation (StreetSuffixAbbreviationID, StreetSuffixAbbreviation, StreetSuffixID) VALUES
(1, 'st', 50),
(2, 'ave', 51),
(3, 'av', 51),
(4, 'rd', 52),
(5, 'dr', 53),
(6, 'ln', 54),
(7, 'ct', 55),
(8, 'blvd', 56);

INSERT INTO Depreciation (LookupID, StructureTypeID, StoryTypeID, StructureUseID, DepreciationValue) VALUES
(70, 1, 0, 0, '0.10'),
(71, 1, 0, 0, '0.20'),
(72, 1, 0, 0, '0.35'),
(70, 2, 101, 0, '0.15'),
(71, 2, 101, 0, '0.25'),
(72, 2, 101, 0, '0.40'),
(70, 2, 102, 0, '0.10'),
(71, 2, 102, 0, '0.20'),
(72, 2, 102, 0, '0.30');

INSERT INTO ValidationRule (ValidationID, AssessmentType, ControlName, FieldName, PinColor, PinMessage, Tab, ValidationRule, ValidationType, ValidationTypeID, ModelName) VALUES
(1, '0', 'OwnerLastName', 'Owner Last Name', 'red', 'The owner''s last name is required.', 'Address', 'The owner''s last name is required.', NULL, 1, 'property'),
(2, '0', 'StreetName', 'Street Name', 'red', 'The street name is required.', 'Address', 'The street name is required.', NULL, 1, 'property'),
(3, '0', 'City', 'City', 'yellow', 'The city is missing.', 'Address', 'The city is missing.', NULL, 1, 'property'),
(4, '0', 'StateID', 'State', 'red', 'The state is required.', 'Address', 'The state is required.', NULL, 1, 'property'),
(5, '0', 'ZipCode', 'Zip Code', 'yellow', 'The zip code is missing.', 'Address', 'The zip code is missing.', NULL, 1, 'property'),
(6, '0', 'NFIPCID', 'NFIP Community ID', 'yellow', 'The NFIP community ID is missing.', 'Address', 'The NFIP community ID is missing.', NULL, 1, 'property'),
(7, '0', 'Latitude', 'Latitude', 'yellow', 'The latitude is outside the state.', 'Address', 'The latitude is outside the state.', NULL, 5, 'property'),
(8, '0', 'Longitude', 'Longitude', 'yellow', 'The longitude is outside the state.', 'Address', 'The longitude is outside the state.', NULL, 6, 'property'),
(9, '0', 'YearOfConstruction', 'Year of Construction', 'yellow', 'The year of construction is missing.', 'Structure/Damage', 'The year of construction is missing.', NULL, 2, 'property'),
(10, '0', 'InspectorName', 'Inspector Name', 'yellow', 'The inspector''s name is missing.', 'Structure/Damage', 'The inspector''s name is missing.', NULL, 1, 'assessment'),
(11, '0', 'DateofInspection', 'Date of Inspection', 'red', 'The date of inspection is required.', 'Structure/Damage', 'The date of inspection is required.', NULL, 1, 'assessment'),
(12, '0', 'DateofInspection', 'Date of Inspection', 'red', 'The date of inspection cannot be in the future.', 'Structure/Damage', 'The date of inspection cannot be in the future.', NULL, 4, 'assessment'),
(13, '0', 'DateofInspection', 'Date of Inspection', 'red', 'The date of inspection cannot be before the damage.', 'Structure/Damage', 'The date of inspection cannot be before the damage.', NULL, 14, 'assessment'),
(14, '0', 'DateDamageOccurred', 'Date Damage Occurred', 'red', 'The damage cannot occur after the inspection.', 'Structure/Damage', 'The damage cannot occur after the inspection.', NULL, 3, 'assessment'),
(15, '0', 'CauseofDamageID', 'Cause of Damage', 'red', 'The cause of damage is required.', 'Structure/Damage', 'The cause of damage is required.', NULL, 2, 'assessment'),
(16, '0', 'DurationOfFlood', 'Duration of Flood', 'yellow', 'The duration of the flood and its unit are needed.', 'Structure/Damage', 'The duration of the flood and its unit are needed.', NULL, 8, 'assessment'),
(17, '0', 'DepthOfFlood', 'Depth of Flood', 'yellow', 'The depth of flood must not be less than the depth above the first floor.', 'Structure/Damage', 'The depth of flood must not be less than the depth above the first floor.', NULL, 9, 'assessment'),
(18, '0', 'DepthOfFloodAboveFFE', 'Depth of Flood above FFE', 'yellow', 'The depth of flood above the first floor is needed and cannot exceed the depth of flood.', 'Structure/Damage', 'The depth of flood above the first floor is needed and cannot exceed the depth of flood.', NULL, 10, 'assessment'),
(19, '0', 'CauseOfDamageDescription', 'Other Cause of Damage', 'yellow', 'Describe the other cause of damage.', 'Structure/Damage', 'Describe the other cause of damage.', NULL, 11, 'assessment'),
(20, '0', 'BaseCost', 'Base Cost', 'red', 'The base cost per square foot is required.', 'Cost', 'The base cost per square foot is required.', NULL, 2, 'assessment'),
(21, '0', 'DepreciationValue', 'Depreciation', 'yellow', 'The depreciation is needed for a physically damaged structure.', 'Cost', 'The depreciation is needed for a physically damaged structure.', NULL, 15, 'assessment');

INSERT INTO UserDefault (UserDefaultID, LatLong, AutoSpellCheck, UseDefaults) VALUES (1, 0, 0, 0);

INSERT INTO DatabaseInfo (DataBaseID, DataBaseName, DataBaseType, ServerConnectionString) VALUES ('0d5c9a52-7a3c-4bb1-9a50-3d6e5f6c1e21', 'SDE Database', 'Local', NULL);
