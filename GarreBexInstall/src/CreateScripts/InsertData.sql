-- Base data of a new garrebex database: the schema version, which is the last entry of ChangeScripts\UpgradeScripts.xml.

INSERT INTO [dbo].[AppInfo] ([Property], [Value]) VALUES (N'Version', N'1.0.0')
GO
