-- Tables of the garrebex database: one per table of the typed DataSets of GarreBex.BusinessLayer
-- (BrowserDataSet, MeasurementsDataSet, DataListsDataSet), the translations and the installation data.
-- The Customers and Validators tables of BrowserDataSet are both read from BusinessSubjects
-- (NameType 1 = client, 4 = validator); PremisesName and ParentName of Appliances are read from Premises.

CREATE TABLE [dbo].[AppInfo] (
	[Property] nvarchar(50) NOT NULL PRIMARY KEY,
	[Value] nvarchar(255) NULL
)
GO

CREATE TABLE [dbo].[Users] (
	[UserId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[UserName] nvarchar(50) NOT NULL,
	[FirstName] nvarchar(50) NULL
)
GO

CREATE TABLE [dbo].[BusinessSubjects] (
	[SubjectId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[NameType] int NOT NULL,
	[Name] nvarchar(100) NULL,
	[Description] nvarchar(255) NULL
)
GO

CREATE TABLE [dbo].[Activities] (
	[ActivityId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(100) NOT NULL,
	[UseCount] int NULL
)
GO

CREATE TABLE [dbo].[PATS] (
	[PATId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(100) NULL,
	[MI] nvarchar(50) NULL,
	[SWVersion] nvarchar(50) NULL,
	[SerialNumber] nvarchar(50) NOT NULL,
	[LastCalibration] datetime NULL,
	[Type] nvarchar(10) NULL
)
GO

CREATE TABLE [dbo].[RepairCodes] (
	[RepairCodeId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[RepairCode] nvarchar(50) NOT NULL,
	[Description] nvarchar(255) NULL,
	[Price] float NULL
)
GO

CREATE TABLE [dbo].[Projects] (
	[ProjectId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(100) NOT NULL,
	[ValidatorId] int NULL,
	[CustomerId] int NULL,
	[Archived] int NULL,
	[MarkedForArchiveChange] bit NULL,
	CONSTRAINT [FK_Projects_Validators] FOREIGN KEY ([ValidatorId]) REFERENCES [dbo].[BusinessSubjects] ([SubjectId]),
	CONSTRAINT [FK_Projects_Customers] FOREIGN KEY ([CustomerId]) REFERENCES [dbo].[BusinessSubjects] ([SubjectId])
)
GO

CREATE TABLE [dbo].[Premises] (
	[PremisesId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(100) NOT NULL,
	[ParentId] int NULL,
	[ProjectId] int NOT NULL,
	[NextPremisesId] int NULL,
	[Archived] int NULL,
	[MarkedForArchiveChange] bit NULL,
	CONSTRAINT [FK_Premises_Projects] FOREIGN KEY ([ProjectId]) REFERENCES [dbo].[Projects] ([ProjectId]),
	CONSTRAINT [FK_Premises_Premises1] FOREIGN KEY ([ParentId]) REFERENCES [dbo].[Premises] ([PremisesId])
)
GO

CREATE TABLE [dbo].[Appliances] (
	[ApplianceId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ApplianceTag] nvarchar(50) NULL,
	[ApplianceName] nvarchar(100) NULL,
	[Appliance2Tag] nvarchar(50) NULL,
	[Appliance2Name] nvarchar(100) NULL,
	[TestDate] datetime NULL,
	[RetestDate] datetime NULL,
	[Location] nvarchar(100) NULL,
	[Site] nvarchar(100) NULL,
	[UserId] int NULL,
	[Comment] ntext NULL,
	[ActivityId] int NULL,
	[Status] smallint NULL,
	[PremisesId] int NOT NULL,
	[PATId] int NULL,
	[PATId2] int NULL,
	[NextApplianceId] int NULL,
	[Archived] int NULL,
	[MarkedForArchiveChange] bit NULL,
	[RepairCodeId] int NULL,
	[Attachments] ntext NULL,
	CONSTRAINT [FK_Appliances_Premises] FOREIGN KEY ([PremisesId]) REFERENCES [dbo].[Premises] ([PremisesId]),
	CONSTRAINT [FK_Appliances_Users] FOREIGN KEY ([UserId]) REFERENCES [dbo].[Users] ([UserId]),
	CONSTRAINT [FK_Appliances_Activities] FOREIGN KEY ([ActivityId]) REFERENCES [dbo].[Activities] ([ActivityId]),
	CONSTRAINT [FK_Appliances_PATS] FOREIGN KEY ([PATId]) REFERENCES [dbo].[PATS] ([PATId]),
	CONSTRAINT [PATS_Appliances_PATId2] FOREIGN KEY ([PATId2]) REFERENCES [dbo].[PATS] ([PATId]),
	CONSTRAINT [FK_RepairCodes_Appliances] FOREIGN KEY ([RepairCodeId]) REFERENCES [dbo].[RepairCodes] ([RepairCodeId])
)
GO

CREATE TABLE [dbo].[ApplianceProperties] (
	[AppliancePropertyId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ApplianceId] int NOT NULL,
	[Name] nvarchar(50) NOT NULL,
	[Value] nvarchar(255) NULL,
	CONSTRAINT [Appliances_ApplianceProperties] FOREIGN KEY ([ApplianceId]) REFERENCES [dbo].[Appliances] ([ApplianceId]) ON DELETE CASCADE
)
GO

CREATE TABLE [dbo].[AutoTests] (
	[AutoTestId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[TestCode] nvarchar(50) NOT NULL,
	[InstrumentName] nvarchar(100) NOT NULL,
	[Name] nvarchar(100) NULL,
	CONSTRAINT [UQ_AutoTests_TestCode_InstrumentName] UNIQUE ([TestCode], [InstrumentName])
)
GO

CREATE TABLE [dbo].[Functions] (
	[FunctionId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[ApplianceId] int NOT NULL,
	[AutoTestId] int NULL,
	[Name] nvarchar(100) NOT NULL,
	[Status] smallint NULL,
	CONSTRAINT [FK_Functions_Appliances] FOREIGN KEY ([ApplianceId]) REFERENCES [dbo].[Appliances] ([ApplianceId]) ON DELETE CASCADE,
	CONSTRAINT [FK_Functions_AutoTests] FOREIGN KEY ([AutoTestId]) REFERENCES [dbo].[AutoTests] ([AutoTestId])
)
GO

CREATE TABLE [dbo].[Parameters] (
	[ParameterId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[FunctionId] int NOT NULL,
	[Name] nvarchar(100) NOT NULL,
	[Value] nvarchar(255) NULL,
	CONSTRAINT [FK_Parameters_Functions] FOREIGN KEY ([FunctionId]) REFERENCES [dbo].[Functions] ([FunctionId]) ON DELETE CASCADE
)
GO

CREATE TABLE [dbo].[Limits] (
	[LimitId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[FunctionId] int NOT NULL,
	[Name] nvarchar(100) NULL,
	[Value1] nvarchar(50) NULL,
	[Value2] nvarchar(50) NULL,
	CONSTRAINT [FK_Limits_Functions] FOREIGN KEY ([FunctionId]) REFERENCES [dbo].[Functions] ([FunctionId]) ON DELETE CASCADE
)
GO

CREATE TABLE [dbo].[Results] (
	[ResultId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[LimitId] int NOT NULL,
	[Status] smallint NULL,
	[Value] nvarchar(50) NULL,
	[Quantity] nvarchar(20) NULL,
	CONSTRAINT [FK_Results_Limits] FOREIGN KEY ([LimitId]) REFERENCES [dbo].[Limits] ([LimitId]) ON DELETE CASCADE
)
GO

CREATE TABLE [dbo].[Translations] (
	[Name] nvarchar(100) NOT NULL,
	[Language] nvarchar(10) NOT NULL,
	[Caption] nvarchar(255) NULL,
	CONSTRAINT [PK_Translations] PRIMARY KEY ([Name], [Language])
)
GO

CREATE TABLE [dbo].[DataListGroups] (
	[DataListGroupId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[DataListType] nvarchar(50) NOT NULL,
	[Name] nvarchar(100) NOT NULL,
	[InstrumentName] nvarchar(100) NULL
)
GO

CREATE TABLE [dbo].[DataListItems] (
	[DataListItemId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[DataListGroupId] int NOT NULL,
	[Name] nvarchar(100) NOT NULL,
	[Value] nvarchar(255) NULL,
	CONSTRAINT [FK_DataListGroups_DataListItems] FOREIGN KEY ([DataListGroupId]) REFERENCES [dbo].[DataListGroups] ([DataListGroupId]) ON DELETE CASCADE,
	CONSTRAINT [UQ_DataListItems_DataListGroupId_Name] UNIQUE ([DataListGroupId], [Name])
)
GO

CREATE TABLE [dbo].[CheckBox] (
	[CheckBoxId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	[DataListItemId] int NOT NULL,
	[FunctionIndex] int NOT NULL,
	[FunctionName] nvarchar(100) NULL,
	[FunctionCaption] nvarchar(100) NULL,
	[FunctionGroup] nvarchar(100) NULL,
	[Ref] nvarchar(50) NULL,
	[LowerLimit] nvarchar(50) NULL,
	[UpperLimit] nvarchar(50) NULL,
	[Status] smallint NULL,
	[Result] nvarchar(50) NULL,
	CONSTRAINT [FK_DataListItems_CheckBox] FOREIGN KEY ([DataListItemId]) REFERENCES [dbo].[DataListItems] ([DataListItemId]) ON DELETE CASCADE
)
GO
