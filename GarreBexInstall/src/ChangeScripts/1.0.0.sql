-- 1.0.0 is the first version of the schema: CreateScripts\CreateTables.sql makes it, there is nothing to change.
GO
