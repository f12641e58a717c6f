-- Stored procedures of the garrebex database: the program calls none.
GO
