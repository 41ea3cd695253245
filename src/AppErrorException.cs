/*
 * Turns an application error code into an exception that carries a fixed, numbered user-facing
 * text, and notifies any registered listeners each time one is built. The constructor stores the
 * code and detail, picks the text from a switch, then raises a static event. The event is shared
 * by every instance, so a handler added through AddListener hears about all later errors until it
 * is removed with RemoveListener. Message is overridden to return the chosen text rather than the
 * base exception message.
 */
using System;

public sealed class AppErrorException : Exception
{
  /// <summary>
  /// Error kind chosen by the caller; it alone decides the text placed in messageText.
  /// </summary>
  public ErrorCode Code;
  /// <summary>
  /// Extra context from the caller; it is stored but is not part of Message.
  /// </summary>
  public string Detail;
  /// <summary>
  /// Filled only by the switch in the constructor; it stays null for a code the switch does not
  /// list, so Message is then null too.
  /// </summary>
  public string messageText;

  /// <summary>
  /// Static, so one list of handlers serves the whole process rather than a single exception.
  /// </summary>
  private static event EventHandler ErrorRaised;

  public AppErrorException(ErrorCode code, string detail)
  {
    Code = code;
    Detail = detail;

    // Each listed code maps to one fixed string whose leading number is part of the text shown to
    // the user.
    switch (code)
    {
      case ErrorCode.msg_CannotGetDBFFieldInfo: messageText = "    1000    Невозможно получить информацию о полях DBF файла."; break;
      case ErrorCode.msg_CannotSetFileTime: messageText = "    1001    Ошибка установки последнего времени изменения файла."; break;
      case ErrorCode.msg_CannotInitializeDBFFile: messageText = "    1002    Ошибка инициализации DBF файла."; break;
      case ErrorCode.msg_CannotObtainSQLServerPathName: messageText = "    1003    Невозможно получить путь к базе данных."; break;
      case ErrorCode.msg_InternalConnectionError: messageText = "    1004    Возникла ошибка внутреннего соединения."; break;
      case ErrorCode.msg_CannotAuthorizeConnection: messageText = "    1005    Невозможно авторизоваться."; break;
      case ErrorCode.msg_ExternalConnectionError: messageText = "    1006    Ошибка внешнего соединения."; break;
      case ErrorCode.msg_NotSuccessSQLCommand: messageText = "    1007    Ошибка ошибки выполнения команды SQL."; break;
      case ErrorCode.msg_OdbcError: messageText = "    1008    ODBC ошибка."; break;
      case ErrorCode.msg_ConnectionNotOpened: messageText = "    1009    Невозможно выполнить запрос, соединение не открыто."; break;
      case ErrorCode.msg_SqlCommandFileOpenError: messageText = "    1010    Ошибка открытия SQL файла."; break;
      case ErrorCode.msg_CannotAssignPrinterClass: messageText = "    1011    Невозможно подключить класс печати."; break;
      case ErrorCode.msg_ReportFileCannotOpened: messageText = "    1012    Невозможно открыть файл отчета."; break;
      case ErrorCode.msg_CannotUpdateHTMLHead: messageText = "    1013    Невозможно обновить Head HTML страницы."; break;
      case ErrorCode.msg_CannotUpdateHTMLImage: messageText = "    1014    Невозможно обновить Image HTML страницы."; break;
      case ErrorCode.msg_ApplicationIniFileOpenError: messageText = "    1015    Ошибка открытия файла приложения."; break;
      case ErrorCode.msg_RecordIDFileOpenError: messageText = "    1016    Ошибка открытия Id файла записи."; break;
      case ErrorCode.msg_RecordIDFileNotContainsData: messageText = "    1017    Id файла записи не содержит данных."; break;
      case ErrorCode.msg_DocumentCannotCreate: messageText = "    1018    Невозможно создать документ."; break;
      case ErrorCode.msg_IdOfDocumentEqualZero: messageText = "    1019    Значение Id документа равно 0."; break;
      case ErrorCode.msg_SqlIniFileOpenError: messageText = "    1020    Ошибка открытия SQL INI файла."; break;
      case ErrorCode.msg_SqlIniFileSectionInvalid: messageText = "    1021    Неправильные или относящиеся к SQL INI файлу секций."; break;
      case ErrorCode.msg_IniFileOpenError: messageText = "    1022    Ошибка в INI файле."; break;
      case ErrorCode.msg_IniFileSectionExpected: messageText = "    1023    Ожидается секция INI файла."; break;
      case ErrorCode.msg_ReportFileNotOpened: messageText = "    1024    Файл отчета не открыт."; break;
      case ErrorCode.msg_EmptyFieldInQuery: messageText = "    1027    Незаполненное поле в запросе."; break;
      case ErrorCode.msg_NotCompareOracleTypes: messageText = "    1027    Несвязанные типы Oracle."; break;
      case ErrorCode.msg_CannotConvertToUnicode: messageText = "    1028    Ошибка конвертации в UNICODE."; break;
      case ErrorCode.msg_NottEnoughQueries: messageText = "    1029    Недостаточно запросов."; break;
      case ErrorCode.msg_CannotCreateDataWarehouse: messageText = "    1030    Ошибка формирования хранилища данных."; break;
      default: break;
    }

    // Raised at the end of construction, after Code, Detail and messageText are set, so a handler
    // that reads the sender sees the finished exception; it fires even if the exception is never
    // thrown. The event arguments are passed as null.
    if (ErrorRaised != null)
    {
      ErrorRaised(this, null);
    }
  }

  public static void AddListener(EventHandler handler)
  {
    ErrorRaised += handler;
  }

  public static void RemoveListener(EventHandler handler)
  {
    ErrorRaised -= handler;
  }

  /// <summary>
  /// Backs Message with the text picked in the constructor instead of any message passed to the
  /// base class.
  /// </summary>
  public override string Message
  {
    get { return messageText; }
  }
}
