-- The manufacturer tables of the Resources module. Dates are 'yyyy-MM-dd HH:mm:ss', NULL when empty.
CREATE TABLE Manufacturer (ManufacturerKey INTEGER PRIMARY KEY, Code TEXT NOT NULL, EffectiveDate DATETIME, ExpireDate DATETIME);
CREATE TABLE ManufacturerContact (ManufacturerContactKey INTEGER PRIMARY KEY, ManufacturerKey INTEGER NOT NULL, ContactKey INTEGER NOT NULL);
CREATE TABLE VendorManufacturer (VendorManufacturerKey INTEGER PRIMARY KEY, VendorKey INTEGER NOT NULL, ManufacturerKey INTEGER NOT NULL);
