using System;

namespace DataRepositoryShared
{
    /// <summary>
    /// The fixed IDs of the entity types. Items carry one of them as EntityTypeID, and the tests
    /// and the settings file compare against these exact values, so changing one stops it matching
    /// stored data.
    /// </summary>
    public static class RSEntityTypes
    {
        public static readonly Guid ProductFeature = new Guid("b9b2e483-a21d-4f74-94b7-84a8cb0cc1b3");

        public static readonly Guid RSClient = new Guid("b5a8ee88-47ac-4d08-b0b6-05ee5587b78d");

        public static readonly Guid RSComment = new Guid("cee9affd-ce93-4ab8-bf59-c1dfb6ba155e");

        public static readonly Guid RSCustomPage = new Guid("280e7d7f-8977-44b9-88ef-8c04142455e9");

        public static readonly Guid RSEntityDefinition = new Guid("e0cd8aa3-eac3-41bc-8f84-08427473381d");

        public static readonly Guid RSFieldDefinition = new Guid("5417b96a-f43b-4fbf-94ee-6c8a2d8b0110");

        public static readonly Guid RSFormData = new Guid("fbcd9914-460d-46c1-9f76-17d20585c170");

        /// <summary>
        /// The time series test also uses this ID, as its string, as a tag.
        /// </summary>
        public static readonly Guid RSIOInterface = new Guid("ec99af56-798a-4af8-b652-8d9212583120");

        public static readonly Guid RSInstallation = new Guid("d6009654-1dde-4ddd-bcd1-d64e29c8ba29");

        public static readonly Guid RSIntegrationServerClient = new Guid("a2025440-3c06-4b4b-95f0-3341c1929e63");

        public static readonly Guid RSLanguage = new Guid("0319f36b-e3be-46eb-a1bc-2fe67fbbbb29");

        public static readonly Guid RSLocalizedPage = new Guid("48cab403-d131-490b-9177-04146dcfbf72");

        public static readonly Guid RSMenuItem = new Guid("0962aa34-d817-4080-ae92-8796e91fbae9");

        public static readonly Guid RSMethodDefinition = new Guid("62708c66-f6ba-4188-a8c3-012a2b21c624");

        public static readonly Guid RSMethodParameter = new Guid("c2f37f31-5bc2-4905-999e-541ab01094d3");

        public static readonly Guid RSOEEDataItem = new Guid("cd876536-dc9b-49c8-933a-d2d77ef503f6");

        public static readonly Guid RSPage = new Guid("020c2b3a-8359-4e1d-9cab-9d9fc96240e8");

        public static readonly Guid RSPageParameter = new Guid("bf67d0e0-9654-4bb2-a30c-6a1c90cf6394");

        public static readonly Guid RSPart = new Guid("a792679b-0c29-4838-835c-7343bcbe1d25");

        /// <summary>
        /// The base type of the machine types in the sample data. GetItems with derived types on
        /// this ID also returns their items.
        /// </summary>
        public static readonly Guid RSProducingUnit = new Guid("15b00828-b49a-4ce2-a27e-7c0cf24807ad");

        public static readonly Guid RSPythonScript = new Guid("b9bb958e-ee88-456d-8d30-e8d9082f44da");

        public static readonly Guid RSReportView = new Guid("5075cf53-9cb7-4204-9b1c-fa833fd13530");

        /// <summary>
        /// GetItem(RSSection, id) gives null for an item that is not a section or of a type derived
        /// from it.
        /// </summary>
        public static readonly Guid RSSection = new Guid("b928ee78-e978-4f9b-991d-d36e613acf94");

        public static readonly Guid RSStopItem = new Guid("c0f39f76-9e0a-4003-90c0-c92602131abb");

        public static readonly Guid RSSystemSettings = new Guid("a15c5ff3-819b-4160-aa3a-939b3cceca38");

        /// <summary>
        /// The root of the types whose items are view models as well (IRSViewModelProxyItem).
        /// </summary>
        public static readonly Guid RSViewModel = new Guid("63c5f497-da11-4279-8488-4814f163d1d9");

        public static readonly Guid RSWorkflow = new Guid("3b9e4d27-8a61-4f0c-b5d2-71c6e09a48f3");

        /// <summary>
        /// The default StartupModule in LocalDataStore, stored as this GUID's string.
        /// </summary>
        public static readonly Guid SystemModule_OfficeTools = new Guid("4e541568-3e26-47cc-b441-8e7219d824c8");

        public static readonly Guid RSLanguageString = new Guid("5f0c7a2e-3b8d-4c61-9e2a-7d14b6c0a931");

        public static readonly Guid RSConfigValue = new Guid("a3e1d5b7-62c9-4f08-8b4d-0e9f21c7d654");

        public static readonly Guid RSLicense = new Guid("2d9e61f4-8a07-4b5c-9c3e-f4a8b1d07e52");
    }
}
