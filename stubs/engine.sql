-- Data of the stand-in for the host's native data engine (stubs/native/engine.c), which answers
-- the program's commands from this SQLite database. Build it in the run folder:
--   sqlite3 stubs/run/_2062101619 < stubs/engine.sql
-- Names are the ones the program gives: placeholders ("_" + id) of hidden names, plain names
-- where the code writes them plainly. Declared types give the reply tags the readers expect:
-- INTEGER -> Integer, MONEY and REAL -> Decimal, BOOLEAN -> Boolean, DATETIME/DATE -> DateTime/Date,
-- TEXT and GUID (text in 'D' format) -> Text.
-- Hidden text conditions arrive as placeholders without an operator, which
-- DataLoader.Conditions.Create turns into "<placeholder> = true": those are the BOOLEAN columns
-- named by placeholders below, true on the rows the caller is meant to find.

-- The engine's own tables, behind NativeWrapper and SchemaReader commands.
-- CheckExists (UpdateManager.Initialize: the user given on the command line, "1").
CREATE TABLE engine_users (name TEXT PRIMARY KEY, display TEXT);
INSERT INTO engine_users VALUES ('1', 'Operator 1'), ('2', 'Operator 2');

-- ReadColumns (DataLoader.FindByName: a period described as "1").
CREATE TABLE engine_periods (id INTEGER PRIMARY KEY, start_date DATETIME, end_date DATETIME,
    kind INTEGER, description TEXT);
INSERT INTO engine_periods VALUES
    (1, '2024-01-01 00:00:00', '2024-12-31 23:59:59', 0, '1'),
    (2, '2025-01-01 00:00:00', '2025-12-31 23:59:59', 0, '2');

-- ReadPairs (ConfigLoader.LoadSettings): every option it resolves, granted: levels
-- _2062123733 (Full), flags _2062123717 (true).
CREATE TABLE engine_options (name TEXT, value TEXT);
INSERT INTO engine_options
    SELECT '_' || column1, CASE WHEN column2 THEN '_2062123717' ELSE '_2062123733' END FROM (VALUES
    (2062123279, 0), (2062123318, 0), (2062123299, 0), (2062123474, 0), (2062123463, 1),
    (2062123508, 1), (2062123495, 1), (2062123412, 0), (2062123454, 1), (2062123440, 0),
    (2062123101, 0), (2062123085, 0), (2062123135, 0), (2062123119, 0), (2062123038, 0),
    (2062123017, 0), (2062123059, 0), (2062123228, 0), (2062123203, 0), (2062123238, 0),
    (2062123154, 0), (2062123197, 0), (2062123168, 0), (2062123852, 0), (2062123901, 0),
    (2062123872, 0), (2062123793, 0), (2062123838, 0), (2062123814, 0), (2062123982, 0),
    (2062124030, 0), (2062124019, 0), (2062123930, 0), (2062123914, 0), (2062123953, 0),
    (2062123611, 0), (2062123592, 0), (2062123640, 0), (2062123624, 0), (2062123544, 0),
    (2062123529, 0), (2062123579, 0));

-- ReadInfo (ConfigLoader.LoadSettings): title, level, label, path, mode.
CREATE TABLE engine_info (title TEXT, level INTEGER, label TEXT, path TEXT, mode TEXT);
INSERT INTO engine_info VALUES ('Host engine stand-in', 1, 'Stand-in data', 'stubs/run', 'Default');

-- Settings read and written through FieldReader (UpdateManager.Initialize reads the two rows
-- under _2062101671 into the report values of RecordExporter).
CREATE TABLE _2062101682 (xmlnode TEXT, val TEXT, t TEXT, helloinformation INTEGER DEFAULT 0);
INSERT INTO _2062101682 VALUES
    ('_2062101671', '_2062102340', '1', 0),
    ('_2062101671', '_2062102385', '1', 0);

-- Import (ImportController.LoadRecords): the records, queried under the empty name the code
-- gives (ImportController's record query), with the card flags that GetSyncStatus reads from each.
-- val_prontuarioL is a page of the options dialog (_2062128641) and P with it an option pair
-- (_2062128716). Under the options' defaults (Insured mode, no page or option filter) rows 1, 2
-- and 5 are imported (5 shares the Draw and P rows of 1), 3 has no insurance, 4 is P = -1 and 6
-- is NoChange.
CREATE TABLE "" (P INTEGER, val_prontuarioL INTEGER, val_Concurso INTEGER,
    val_guardaVolume MONEY, val_guardaGratis MONEY, val_bonusPrevisao MONEY,
    val_Seguro BOOLEAN, val_SeguroValorLimite MONEY, val_preVenda BOOLEAN,
    val_ReducaoGravarMinimo MONEY, val_tipoCartaoAssinante TEXT, val_Nome TEXT,
    val_Telefone TEXT, val_Endereco TEXT, val_Numero TEXT, val_Complemento TEXT,
    val_data TEXT, val_obs TEXT, NCartaoAnterior BOOLEAN, NovoCadastro BOOLEAN,
    AlteraCadastro BOOLEAN, CancelarAssinatura BOOLEAN);
INSERT INTO "" VALUES
    (1, 1, 2501, -15.50, 0, 0, 1, 60, 0, 0, 'A', 'Ana Souza', '11 5555-0101',
        'Rua das Flores', '12', 'ap 3', '2024-03-02;noite', 'first', 0, 1, 0, 0),
    (2, 2, 2502, 45, 10, 5, 1, 60, 1, 80, 'B', 'Bruno Lima', '11 5555-0102',
        'Av. Central', '400', '', '2024-03-09', '', 1, 1, 1, 0),
    (2, 1, 2501, 120, 0, 0, 0, 0, 0, 0, 'A', 'Ana Souza', '11 5555-0101',
        'Rua das Flores', '12', 'ap 3', '2024-03-02', '', 0, 1, 0, 0),
    (-1, 3, 2503, -5, 0, 0, 0, 0, 0, 0, 'C', 'Carla Dias', '11 5555-0103',
        'Rua Sete', '7', '', '2024-03-16', 'withdrawn', 0, 1, 0, 0),
    (1, 1, 2501, 20, 0, 0, 1, 60, 0, 0, 'A', 'Davi Rocha', '11 5555-0104',
        'Rua das Flores', '30', '', '2024-03-02', '', 0, 1, 0, 1),
    (2, 2, 2502, 10, 0, 0, 1, 60, 0, 0, 'B', 'Elisa Prado', '11 5555-0105',
        'Av. Central', '410', '', '2024-03-09', '', 0, 0, 0, 0);

-- The SQL texts of ImportController.ImportRecord and GetOrAddDrawRow; each {0} is bound to the
-- first condition's value. For sec_Usuario that is the hidden condition _2062128767 (true = 1),
-- so user 1 is the one found.
CREATE TABLE sec_Usuario (val_prontuarioApostador INTEGER PRIMARY KEY, val_Nome TEXT, val_Tipo TEXT);
INSERT INTO sec_Usuario VALUES (1, 'Operador', 'A'), (2, 'Caixa', 'B');

CREATE TABLE PDV (IdPDV GUID PRIMARY KEY, val_Prontuario TEXT, val_Situacao INTEGER, val_prontuarioL INTEGER);
INSERT INTO PDV VALUES
    ('3f2504e0-4f89-11d3-9a0c-0305e82c3301', 'PDV-1', 1, 1),
    ('3f2504e0-4f89-11d3-9a0c-0305e82c3302', 'PDV-2', 1, 2),
    ('3f2504e0-4f89-11d3-9a0c-0305e82c3303', 'PDV-3', 0, 3);

CREATE TABLE Draw (IdDraw GUID PRIMARY KEY, val_Concurso INTEGER, val_dataSorteio TEXT, val_Prontuario TEXT);
INSERT INTO Draw VALUES
    ('7c9e6679-7425-40de-944b-e07fc1f90a01', 2501, '2024-03-02', 'D-2501'),
    ('7c9e6679-7425-40de-944b-e07fc1f90a02', 2502, '2024-03-09', 'D-2502');

-- The caller's SQL (ImportController's card query) only asks whether an enabled card with a draw exists.
CREATE TABLE UserCartaoAssinante (IdUserCartaoAssinante GUID PRIMARY KEY,
    IdDesabilitarUserCartaoAssinante GUID, IdDraw GUID, val_numerocartao INTEGER);
INSERT INTO UserCartaoAssinante VALUES
    ('9a1b2c3d-0000-4000-8000-000000002501', NULL, '7c9e6679-7425-40de-944b-e07fc1f90a01', 2501),
    ('9a1b2c3d-0000-4000-8000-000000002502', NULL, '7c9e6679-7425-40de-944b-e07fc1f90a02', 2502),
    ('9a1b2c3d-0000-4000-8000-000000002503', '9a1b2c3d-0000-4000-8000-000000002501', NULL, 2503);

-- Options dialog lists (ItemSelector.LoadData) and the sources of ImportTask.LoadRows.
CREATE TABLE _2062128716 (_2062128749 INTEGER, _2062128675 INTEGER, _2062127114 TEXT,
    _2062143583 BOOLEAN);
INSERT INTO _2062128716 VALUES (1, 1, 'Lotofacil', 1), (2, 2, 'Quina', 1), (3, 3, 'Mega-Sena', 0);

CREATE TABLE _2062128641 (_2062128675 INTEGER PRIMARY KEY, name TEXT, internal INTEGER,
    _2062143565 BOOLEAN, _2062127114 TEXT, _2062128737 BOOLEAN);
INSERT INTO _2062128641 VALUES
    (1, 'Base 2024', 1, 0, 'Base 2024', 1),
    (2, 'Base 2025', 2, 0, 'Base 2025', 0),
    (3, 'Old base', 3, 1, 'Old base', 0);

-- Search list of DataImporter.LoadRows.
CREATE TABLE _2062145221 (_2062127430 TEXT, _2062127442 TEXT, _2062145633 TEXT, _2062145271 BOOLEAN);
INSERT INTO _2062145221 VALUES
    ('Lotofacil', 'LF-0085', 'Main', 1),
    ('Quina', 'QN-0010', 'Second', 1),
    ('Mega-Sena', 'MS-0003', 'Archive', 0);

-- Stored results marked by BackupExporter.MarkExported.
CREATE TABLE _2062146996 (_2062146579 TEXT, _2062146983 BOOLEAN, _2062146644 BOOLEAN,
    _2062146625 BOOLEAN);
INSERT INTO _2062146996 VALUES ('export-2024-03-02.xml', 1, 1, 1), ('export-2024-03-09.xml', 1, 0, 0);

-- Targets looked up, inserted and updated by ConfigWriter (EnsureRecord, GetMaxId and UpdateRecord).
CREATE TABLE _2062100821 (_2062128675 INTEGER PRIMARY KEY, _2062100850 TEXT DEFAULT '',
    _2062127430 TEXT DEFAULT '', _2062127442 TEXT DEFAULT '', _2062100673 BOOLEAN DEFAULT 0,
    _2062100727 TEXT DEFAULT '', _2062100710 TEXT DEFAULT '', _2062100637 TEXT DEFAULT '',
    _2062100623 TEXT DEFAULT '', _2062100608 TEXT DEFAULT '', _2062100656 TEXT DEFAULT '',
    _2062100642 TEXT DEFAULT '', _2062101335 TEXT DEFAULT '', _2062101321 BOOLEAN DEFAULT 0,
    _2062101370 TEXT DEFAULT '', _2062101354 TEXT DEFAULT '', _2062101277 TEXT DEFAULT '',
    _2062101263 TEXT DEFAULT '', _2062101300 TEXT DEFAULT '', _2062101285 BOOLEAN DEFAULT 0,
    _2062100804 BOOLEAN DEFAULT 0, _2062145253 BOOLEAN DEFAULT 0, _2062128737 BOOLEAN DEFAULT 0);
INSERT INTO _2062100821 (_2062128675, _2062100850, _2062127430, _2062127442, _2062100804,
    _2062145253, _2062128737) VALUES
    (1, '_2062100829', '_2062102188', 'Lotofacil', 1, 1, 1),
    (2, 'other', 'other', 'Quina', 0, 0, 0);

-- A field of the real kind, read by DataLoader.LoadDataTable.
CREATE TABLE Rateio (val_Concurso INTEGER, val_Valor REAL);
INSERT INTO Rateio VALUES (2501, 1234.56);
