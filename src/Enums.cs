/// <summary>
/// A kind byte that the engine sends with entries, records and periods; the program passes it on
/// without naming its values.
/// </summary>
public enum EngineKind : byte
{
}

public enum NativeStatus : byte
{
}

/// <summary>
/// A field's type as the engine describes it; the value crosses as one byte.
/// </summary>
public enum ColumnType : byte
{
	Active,
	BooleanType,
	DateTimeType,
	CustomDateType,
	TimeType,
	MoneyType,
	GuidType,
	BigIntType,
	RealType,
	IntegerType,
	StringType
}

/// <summary>
/// The comparison of a condition; the value crosses as one byte.
/// </summary>
public enum ComparisonOperator : byte
{
	Equal,
	NotEqual,
	Greater,
	GreaterOrEqual,
	Less,
	LessOrEqual,
	StartsWith,
	NotStartsWith,
	EndsWith,
	NotEndsWith,
	Contains,
	NotContains,
	In,
	NotIn,
	Between,
	NotBetween
}

/// <summary>
/// One item of a condition list: a parenthesis, a connector or a comparison.
/// </summary>
public enum ConditionKind : byte
{
	OpenParen,
	CloseParen,
	And,
	Or,
	Condition
}

public enum SortDirection : byte
{
	Ascending,
	Descending
}

public enum StatusMode
{
	Default
}

public enum AccessMode
{
	Default
}

public enum ValueKind
{
	None,
	Full,
	Partial
}

/// <summary>
/// The options dialog names the three modes after the amount, the import after the record kind.
/// </summary>
public enum CalcMode
{
	Fixed,
	Account,
	Combined,
	Standard = Fixed,
	Insured = Account,
	PreSale = Combined
}

/// <summary>
/// The options dialog names the order of the list, the import the lookup it makes; ByDate is both.
/// </summary>
public enum LookupMode
{
	Alphabetical,
	ByDate,
	CodeOnly,
	None = Alphabetical,
	ByContest = CodeOnly
}

/// <summary>
/// In the order of the options dialog's combo items.
/// </summary>
public enum ExportFormat
{
	Address,
	FirstEntry,
	Phone,
	Notes,
	Name,
	UserType,
	UserName
}

public enum SyncStatus
{
	NewRegistration,
	NoChange,
	PreviousCard,
	Changed,
	Reregistered,
	Cancelled,
	All
}

public enum ErrorCode
{
	msg_CannotGetDBFFieldInfo,
	msg_CannotSetFileTime,
	msg_CannotInitializeDBFFile,
	msg_CannotObtainSQLServerPathName,
	msg_InternalConnectionError,
	msg_CannotAuthorizeConnection,
	msg_ExternalConnectionError,
	msg_NotSuccessSQLCommand,
	msg_OdbcError,
	msg_ConnectionNotOpened,
	msg_SqlCommandFileOpenError,
	msg_CannotAssignPrinterClass,
	msg_ReportFileCannotOpened,
	msg_CannotUpdateHTMLHead,
	msg_CannotUpdateHTMLImage,
	msg_ApplicationIniFileOpenError,
	msg_RecordIDFileOpenError,
	msg_RecordIDFileNotContainsData,
	msg_DocumentCannotCreate,
	msg_IdOfDocumentEqualZero,
	msg_SqlIniFileOpenError,
	msg_SqlIniFileSectionInvalid,
	msg_IniFileOpenError,
	msg_IniFileSectionExpected,
	msg_ReportFileNotOpened,
	msg_EmptyFieldInQuery,
	msg_NotCompareOracleTypes,
	msg_CannotConvertToUnicode,
	msg_NottEnoughQueries,
	msg_CannotCreateDataWarehouse,
	ColumnNotFound
}

public enum BevelStyle
{
	Default,
	Sunken,
	Horizontal
}

/// <summary>
/// Default draws the whole box, Top the top edge.
/// </summary>
public enum BevelSides
{
	Raised,
	Default = Raised,
	sunken,
	raisedin,
	raisedout,
	sunkenin,
	sunkenout,
	bump,
	Top = raisedin
}

public enum GridMode
{
	Default
}
