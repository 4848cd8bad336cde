-- Creates the SQLite database of GALVATIX: tables, views and seed rows (sqlite3 galvatix.db < GALVATIXModel.sql).

-- Tables (the entity sets of ReformasEntities). Text compares and sorts without case, as names are typed.

CREATE TABLE Clientes (
    ClienteID integer PRIMARY KEY AUTOINCREMENT,
    Denominacion nvarchar COLLATE NOCASE,
    Activo bit NOT NULL,
    PersonaFisica bit NOT NULL,
    Direccion nvarchar COLLATE NOCASE,
    Codigo_INE nvarchar COLLATE NOCASE,
    Codigo_postal nvarchar COLLATE NOCASE,
    TelefonoFijo nvarchar COLLATE NOCASE,
    TelefonoMovil nvarchar COLLATE NOCASE,
    CorreoElectronico nvarchar COLLATE NOCASE,
    IBAN nvarchar COLLATE NOCASE,
    Observaciones nvarchar COLLATE NOCASE,
    DescuentoHabitual int NOT NULL,
    NIF nvarchar COLLATE NOCASE,
    FOREIGN KEY (Codigo_INE) REFERENCES Municipios (Codigo_INE)
);

CREATE TABLE DatosPropios (
    NIF nvarchar COLLATE NOCASE,
    Responsable nvarchar COLLATE NOCASE,
    Denominacion nvarchar COLLATE NOCASE,
    Domicilio nvarchar COLLATE NOCASE,
    Codigo_INE nvarchar COLLATE NOCASE,
    Codigo_postal nvarchar COLLATE NOCASE,
    AliasTelefonoUno nvarchar COLLATE NOCASE,
    TelefonoUno nvarchar COLLATE NOCASE,
    AliasTelefonoDos nvarchar COLLATE NOCASE,
    TelefonoDos nvarchar COLLATE NOCASE,
    AliasTelefonoTres nvarchar COLLATE NOCASE,
    TelefonoTres nvarchar COLLATE NOCASE,
    CorreoElectronico nvarchar COLLATE NOCASE,
    Web nvarchar COLLATE NOCASE,
    DomicilioEntidadBancaria nvarchar COLLATE NOCASE,
    IBAN nvarchar COLLATE NOCASE,
    MesesCambioContraseña int NOT NULL,
    IVA int NOT NULL,
    ID int NOT NULL PRIMARY KEY,
    FOREIGN KEY (Codigo_INE) REFERENCES Municipios (Codigo_INE)
);

CREATE TABLE Facturas (
    FacturaID integer PRIMARY KEY AUTOINCREMENT,
    ClienteID int NOT NULL,
    FechaEmision datetime NOT NULL,
    AñoFiscal int NOT NULL,
    Numero int NOT NULL,
    PresupuestoID int,
    Descripcion nvarchar COLLATE NOCASE,
    ImporteTotal decimal(18,2) NOT NULL,
    ImportePagado decimal(18,2) NOT NULL,
    ObservacionesCliente nvarchar COLLATE NOCASE,
    ObservacionesInternas nvarchar COLLATE NOCASE,
    Emitida bit NOT NULL,
    Importe decimal(18,2) NOT NULL,
    TipoIVA int NOT NULL,
    ImporteIva decimal(18,2) NOT NULL,
    FOREIGN KEY (ClienteID) REFERENCES Clientes (ClienteID)
    -- No foreign key on PresupuestoID: FacturaRepository.Insertar takes an int, so an invoice made
    -- by hand carries PresupuestoID 0.
);

CREATE TABLE Gastos (
    GastoID integer PRIMARY KEY AUTOINCREMENT,
    FechaRecepcion datetime NOT NULL,
    FechaEmision datetime,
    ProveedorID int,
    AñoFiscal int,
    Numero int,
    Descripcion nvarchar COLLATE NOCASE,
    Importe decimal(18,2) NOT NULL,
    RubricaGastoID int NOT NULL,
    Observaciones nvarchar COLLATE NOCASE,
    FOREIGN KEY (ProveedorID) REFERENCES Proveedores (ProveedorID),
    FOREIGN KEY (RubricaGastoID) REFERENCES Rubricas (RubricaGastoID)
);

CREATE TABLE LineasFactura (
    LineaID integer PRIMARY KEY AUTOINCREMENT,
    FacturaID int NOT NULL,
    Orden int NOT NULL,
    Texto nvarchar COLLATE NOCASE,
    Importe decimal(18,2) NOT NULL,
    FOREIGN KEY (FacturaID) REFERENCES Facturas (FacturaID) ON DELETE CASCADE,
    UNIQUE (FacturaID, Orden)
);

CREATE TABLE LineasPresupuesto (
    LineaID integer PRIMARY KEY AUTOINCREMENT,
    PresupuestoID int NOT NULL,
    Orden int NOT NULL,
    ProductoID int,
    Cantidad decimal(18,2) NOT NULL,
    Precio decimal(18,2) NOT NULL,
    Coste decimal(18,2) NOT NULL,
    Texto nvarchar COLLATE NOCASE,
    FOREIGN KEY (PresupuestoID) REFERENCES Presupuestos (PresupuestoID) ON DELETE CASCADE,
    FOREIGN KEY (ProductoID) REFERENCES Productos (ProductoID),
    UNIQUE (PresupuestoID, Orden)
);

CREATE TABLE Municipios (
    Codigo_INE nvarchar COLLATE NOCASE NOT NULL PRIMARY KEY,
    MunicipioID nvarchar COLLATE NOCASE,
    ProvinciaID nvarchar COLLATE NOCASE NOT NULL,
    Nombre nvarchar COLLATE NOCASE,
    FOREIGN KEY (ProvinciaID) REFERENCES Provincias (ProvinciaID)
);

CREATE TABLE Presupuestos (
    PresupuestoID integer PRIMARY KEY AUTOINCREMENT,
    ClienteID int NOT NULL,
    FechaCreacion datetime NOT NULL,
    ValidoHasta datetime NOT NULL,
    Descripcion nvarchar COLLATE NOCASE,
    Aceptado bit NOT NULL,
    Facturado bit NOT NULL,
    ObservacionesCliente nvarchar COLLATE NOCASE,
    ObservacionesInternas nvarchar COLLATE NOCASE,
    DescuentoAplicado int NOT NULL,
    Importe decimal(18,2) NOT NULL,
    Beneficio decimal(18,2) NOT NULL,
    FOREIGN KEY (ClienteID) REFERENCES Clientes (ClienteID)
);

CREATE TABLE Productos (
    ProductoID integer PRIMARY KEY AUTOINCREMENT,
    Nombre nvarchar COLLATE NOCASE,
    DescripcionPresupuesto nvarchar COLLATE NOCASE,
    TipoProductoID int NOT NULL,
    FacturacionID int NOT NULL,
    Precio decimal(18,2) NOT NULL,
    Activo bit NOT NULL,
    Observaciones nvarchar COLLATE NOCASE,
    ProveedorID int,
    Coste decimal(18,2) NOT NULL,
    FOREIGN KEY (ProveedorID) REFERENCES Proveedores (ProveedorID),
    FOREIGN KEY (FacturacionID) REFERENCES TiposFacturacion (TipoFacturacionID),
    FOREIGN KEY (TipoProductoID) REFERENCES TiposProducto (TipoProductoID)
);

CREATE TABLE Proveedores (
    ProveedorID integer PRIMARY KEY AUTOINCREMENT,
    Denominacion nvarchar COLLATE NOCASE,
    Activo bit NOT NULL,
    PersonaFisica bit NOT NULL,
    Direccion nvarchar COLLATE NOCASE,
    Codigo_INE nvarchar COLLATE NOCASE,
    Codigo_postal nvarchar COLLATE NOCASE,
    TelefonoFijo nvarchar COLLATE NOCASE,
    TelefonoMovil nvarchar COLLATE NOCASE,
    CorreoElectronico nvarchar COLLATE NOCASE,
    IBAN nvarchar COLLATE NOCASE,
    Observaciones nvarchar COLLATE NOCASE,
    PersonaDeContacto nvarchar COLLATE NOCASE,
    NIF nvarchar COLLATE NOCASE,
    FOREIGN KEY (Codigo_INE) REFERENCES Municipios (Codigo_INE)
);

CREATE TABLE Provincias (
    ProvinciaID nvarchar COLLATE NOCASE NOT NULL PRIMARY KEY,
    Descripcion nvarchar COLLATE NOCASE,
    Matricula nvarchar COLLATE NOCASE
);

CREATE TABLE Rubricas (
    RubricaGastoID integer PRIMARY KEY AUTOINCREMENT,
    Descripcion nvarchar COLLATE NOCASE
);

CREATE TABLE TiposFacturacion (
    TipoFacturacionID integer PRIMARY KEY AUTOINCREMENT,
    Descripcion nvarchar COLLATE NOCASE
);

CREATE TABLE TiposProducto (
    TipoProductoID integer PRIMARY KEY AUTOINCREMENT,
    Descripcion nvarchar COLLATE NOCASE
);

CREATE TABLE Usuarios (
    UsuarioID integer PRIMARY KEY AUTOINCREMENT,
    Alias nvarchar COLLATE NOCASE NOT NULL UNIQUE,
    Nombre nvarchar COLLATE NOCASE,
    Clave nvarchar COLLATE NOCASE,
    FechaCambioContraseña datetime NOT NULL,
    AccesosErroneos int NOT NULL,
    Administracion bit NOT NULL,
    Presupuesto bit NOT NULL,
    Factura bit NOT NULL,
    Gasto bit NOT NULL,
    Contabilidad bit NOT NULL,
    Activo bit NOT NULL,
    Bloqueado bit NOT NULL,
    UltimaEntrada datetime
);

-- Views read by the report and print pages (the Vista... sets of ReformasEntities).

CREATE VIEW VistaClientes AS
SELECT c.ClienteID, c.NIF, c.Denominacion, c.Activo, c.PersonaFisica, c.Direccion, c.Codigo_postal,
       c.TelefonoFijo, c.TelefonoMovil, c.CorreoElectronico, c.IBAN, c.Observaciones, c.DescuentoHabitual,
       m.Nombre AS Municipio, p.Descripcion AS Provincia
FROM Clientes c
LEFT JOIN Municipios m ON m.Codigo_INE = c.Codigo_INE
LEFT JOIN Provincias p ON p.ProvinciaID = m.ProvinciaID;

CREATE VIEW VistaProveedores AS
SELECT v.ProveedorID, v.NIF, v.Denominacion, v.Activo, v.PersonaFisica, v.Direccion, v.Codigo_postal,
       v.TelefonoFijo, v.TelefonoMovil, v.CorreoElectronico, v.IBAN, v.Observaciones, v.PersonaDeContacto,
       m.Nombre AS Municipio, p.Descripcion AS Provincia
FROM Proveedores v
LEFT JOIN Municipios m ON m.Codigo_INE = v.Codigo_INE
LEFT JOIN Provincias p ON p.ProvinciaID = m.ProvinciaID;

CREATE VIEW VistaDatosPropios AS
SELECT d.ID, d.NIF, d.Responsable, d.Denominacion, d.Domicilio, d.Codigo_postal, d.AliasTelefonoUno,
       d.TelefonoUno, d.AliasTelefonoDos, d.TelefonoDos, d.AliasTelefonoTres, d.TelefonoTres,
       d.CorreoElectronico, d.Web, d.DomicilioEntidadBancaria, d.IBAN, d.MesesCambioContraseña, d.IVA,
       m.Nombre AS Municipio, p.Descripcion AS Provincia
FROM DatosPropios d
LEFT JOIN Municipios m ON m.Codigo_INE = d.Codigo_INE
LEFT JOIN Provincias p ON p.ProvinciaID = m.ProvinciaID;

CREATE VIEW VistaProductos AS
SELECT pr.ProductoID, pr.Nombre, pr.DescripcionPresupuesto, pr.Precio, pr.Activo, pr.Observaciones, pr.Coste,
       v.Denominacion AS Proveedor, tf.Descripcion AS TipoFacturacion, tp.Descripcion AS TipoProducto
FROM Productos pr
LEFT JOIN Proveedores v ON v.ProveedorID = pr.ProveedorID
LEFT JOIN TiposFacturacion tf ON tf.TipoFacturacionID = pr.FacturacionID
LEFT JOIN TiposProducto tp ON tp.TipoProductoID = pr.TipoProductoID;

CREATE VIEW VistaGastos AS
SELECT g.GastoID, g.FechaRecepcion, g.FechaEmision, g.ProveedorID, g.AñoFiscal, g.Numero, g.Descripcion,
       g.Importe, g.RubricaGastoID, g.Observaciones,
       r.Descripcion AS DescripcionRubrica, v.Denominacion AS DenominacionProveedor
FROM Gastos g
LEFT JOIN Rubricas r ON r.RubricaGastoID = g.RubricaGastoID
LEFT JOIN Proveedores v ON v.ProveedorID = g.ProveedorID;

-- One row per quote line; a quote without lines gives one row with Orden 0.
CREATE VIEW VistaPresupuestos AS
SELECT pe.PresupuestoID, pe.FechaCreacion, pe.ValidoHasta, pe.Descripcion, pe.Aceptado, pe.Facturado,
       pe.ObservacionesCliente, pe.ObservacionesInternas, pe.DescuentoAplicado, pe.Importe, pe.Beneficio,
       IFNULL(l.Orden, 0) AS Orden, l.Cantidad, l.Precio, l.Coste, l.Texto,
       c.Denominacion AS Cliente, tf.Descripcion AS TipoFacturacion, tp.Descripcion AS TipoProducto, pr.Nombre,
       m.Nombre AS Municipio, p.Descripcion AS Provincia, c.Direccion, c.Codigo_postal, c.NIF
FROM Presupuestos pe
JOIN Clientes c ON c.ClienteID = pe.ClienteID
LEFT JOIN LineasPresupuesto l ON l.PresupuestoID = pe.PresupuestoID
LEFT JOIN Productos pr ON pr.ProductoID = l.ProductoID
LEFT JOIN TiposFacturacion tf ON tf.TipoFacturacionID = pr.FacturacionID
LEFT JOIN TiposProducto tp ON tp.TipoProductoID = pr.TipoProductoID
LEFT JOIN Municipios m ON m.Codigo_INE = c.Codigo_INE
LEFT JOIN Provincias p ON p.ProvinciaID = m.ProvinciaID;

-- One row per invoice line: Importe is the line's amount, so the invoice's base is their sum.
CREATE VIEW VistaFacturas AS
SELECT f.FacturaID, f.FechaEmision, f.AñoFiscal, f.Numero, f.PresupuestoID, f.Emitida, f.Descripcion,
       IFNULL(l.Importe, 0) AS Importe, f.TipoIVA, f.ImporteIva, f.ImporteTotal, f.ImportePagado,
       f.ObservacionesCliente, f.ObservacionesInternas, l.Texto, IFNULL(l.Orden, 0) AS Orden, NULL AS Cantidad,
       c.Denominacion AS Cliente, m.Nombre AS Municipio, p.Descripcion AS Provincia, c.Direccion,
       c.Codigo_postal, c.NIF
FROM Facturas f
JOIN Clientes c ON c.ClienteID = f.ClienteID
LEFT JOIN LineasFactura l ON l.FacturaID = f.FacturaID
LEFT JOIN Municipios m ON m.Codigo_INE = c.Codigo_INE
LEFT JOIN Provincias p ON p.ProvinciaID = m.ProvinciaID;

-- The firm's results: a '+' row per issued invoice (its base without VAT) and a '-' row per expense.
CREATE VIEW VistaResultados AS
SELECT '+' AS Signo, f.Descripcion, f.FacturaID AS ID, f.FechaEmision AS Fecha, f.Importe
FROM Facturas f
WHERE f.Emitida = 1
UNION ALL
SELECT '-', g.Descripcion, g.GastoID, g.FechaRecepcion, g.Importe
FROM Gastos g;

-- Seed rows.

INSERT INTO Provincias (ProvinciaID, Descripcion, Matricula) VALUES
('01', 'Araba/Álava', 'VI'), ('02', 'Albacete', 'AB'), ('03', 'Alicante/Alacant', 'A'), ('04', 'Almería', 'AL'),
('05', 'Ávila', 'AV'), ('06', 'Badajoz', 'BA'), ('07', 'Illes Balears', 'PM'), ('08', 'Barcelona', 'B'),
('09', 'Burgos', 'BU'), ('10', 'Cáceres', 'CC'), ('11', 'Cádiz', 'CA'), ('12', 'Castellón/Castelló', 'CS'),
('13', 'Ciudad Real', 'CR'), ('14', 'Córdoba', 'CO'), ('15', 'A Coruña', 'C'), ('16', 'Cuenca', 'CU'),
('17', 'Girona', 'GI'), ('18', 'Granada', 'GR'), ('19', 'Guadalajara', 'GU'), ('20', 'Gipuzkoa', 'SS'),
('21', 'Huelva', 'H'), ('22', 'Huesca', 'HU'), ('23', 'Jaén', 'J'), ('24', 'León', 'LE'),
('25', 'Lleida', 'L'), ('26', 'La Rioja', 'LO'), ('27', 'Lugo', 'LU'), ('28', 'Madrid', 'M'),
('29', 'Málaga', 'MA'), ('30', 'Murcia', 'MU'), ('31', 'Navarra', 'NA'), ('32', 'Ourense', 'OU'),
('33', 'Asturias', 'O'), ('34', 'Palencia', 'P'), ('35', 'Las Palmas', 'GC'), ('36', 'Pontevedra', 'PO'),
('37', 'Salamanca', 'SA'), ('38', 'Santa Cruz de Tenerife', 'TF'), ('39', 'Cantabria', 'S'), ('40', 'Segovia', 'SG'),
('41', 'Sevilla', 'SE'), ('42', 'Soria', 'SO'), ('43', 'Tarragona', 'T'), ('44', 'Teruel', 'TE'),
('45', 'Toledo', 'TO'), ('46', 'Valencia/València', 'V'), ('47', 'Valladolid', 'VA'), ('48', 'Bizkaia', 'BI'),
('49', 'Zamora', 'ZA'), ('50', 'Zaragoza', 'Z'), ('51', 'Ceuta', 'CE'), ('52', 'Melilla', 'ML');

INSERT INTO Municipios (Codigo_INE, MunicipioID, ProvinciaID, Nombre) VALUES
('28079', '079', '28', 'Madrid'), ('28005', '005', '28', 'Alcalá de Henares'), ('28065', '065', '28', 'Getafe'),
('08019', '019', '08', 'Barcelona'), ('46250', '250', '46', 'València'), ('41091', '091', '41', 'Sevilla'),
('50297', '297', '50', 'Zaragoza'), ('29067', '067', '29', 'Málaga'), ('48020', '020', '48', 'Bilbao'),
('45168', '168', '45', 'Toledo');

INSERT INTO DatosPropios (ID, NIF, Responsable, Denominacion, Domicilio, Codigo_INE, Codigo_postal,
    AliasTelefonoUno, TelefonoUno, CorreoElectronico, DomicilioEntidadBancaria, IBAN, MesesCambioContraseña, IVA)
VALUES (1, 'B12345674', 'Responsable', 'Reformas GALVATIX S.L.', 'Calle Mayor 1', '28079', '28013',
    'Oficina', '910000000', 'oficina@galvatix.es', 'Calle Mayor 2, Madrid', 'ES9121000418450200051332', 12, 21);

-- The first password of adm is its alias (MD5 hex of "adm"), changed two years ago so the first
-- sign-in asks for a new one. adm keeps the Administracion right alone.
INSERT INTO Usuarios (Alias, Nombre, Clave, FechaCambioContraseña, AccesosErroneos, Administracion, Presupuesto,
    Factura, Gasto, Contabilidad, Activo, Bloqueado)
VALUES ('adm', 'Administrador', 'b09c600fddc573f117449b3723f23d64', datetime('now', '-2 years'), 0, 1, 0, 0, 0, 0, 1, 0);

-- GestionProductos names these by ID: type 1 is a material, billing types 5 and 6 bill by time.
INSERT INTO TiposProducto (TipoProductoID, Descripcion) VALUES
(1, 'Material'), (2, 'Mano de obra'), (3, 'Maquinaria'), (4, 'Subcontrata');

INSERT INTO TiposFacturacion (TipoFacturacionID, Descripcion) VALUES
(1, 'Unidad'), (2, 'Metro lineal'), (3, 'Metro cuadrado'), (4, 'Metro cúbico'), (5, 'Hora'), (6, 'Jornada');
