using System;
using System.IO;
using System.Xml;
#pragma warning disable IDE1006

/// <summary>
/// XML文件读取和写入
/// </summary>
sealed class XmlConfig
{
    /// <summary>
    /// Two modes. In file mode, Save writes back to the file. In string mode, Save fills Content
    /// and source keeps the original string.
    /// </summary>
    private string source;//!< 文件完全路径或XML字符串
    private bool isFile;//!< 是否为文件
    private bool isLoaded;//!< 是否已经就绪
    private System.Xml.XmlDocument document;//!< XML文档对象
    private XmlElement root;//!< XML文档根元素
    /// <summary>
    /// Overwritten by every read and write, so an instance must not be shared between concurrent
    /// callers.
    /// </summary>
    private XmlNode sectionNode;//!< 历史性变量
    private XmlNode keyNode;//!< 历史性变量
    private string defaultRoot;//!< 默认根节点名
    /// <summary>
    /// When true, the default root and every node name passed in are lower-cased. Writers and
    /// readers must use the same setting to reach the same nodes.
    /// </summary>
    private bool lowerCaseNames;//!< 是否将节点名转为小写
    private string content;//!< 字符串模式下保存的XML内容
    private bool loadFailed;//!< 文件存在但读取失败
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="source">XML文件完全路径，如果不是文件则为完整的XML字符串</param>
    /// <param name="defaultRoot">XML文档创建时候的默认根节点名</param>
    /// <param name="lowerCaseNames">是否将节点名转为小写</param>
    /// <param name="isFile">source是文件完全路径还是字符串</param>
    /// <summary>
    /// The default root, compared with case.
    /// </summary>
    public XmlConfig(string source, bool isFile) : this(source, null, false, isFile)
    {
    }
    public XmlConfig(string source, string defaultRoot, bool lowerCaseNames, bool isFile)
    {
        if (string.IsNullOrEmpty(defaultRoot))
        {
            this.defaultRoot = "documentset";
        }
        else
        {
            this.defaultRoot = defaultRoot;
        }
        this.lowerCaseNames = lowerCaseNames;
        if (this.lowerCaseNames)
        {
            this.defaultRoot = this.defaultRoot.ToLower();
        }
        Content(string.Empty);
        this.source = source; //如果不是文件则为完整的XML字符串
        this.isFile = isFile;        //是否为文件
        Initialize(); //初始化
    }
    /// <summary>
    /// 字符串模式下保存的XML内容
    /// </summary>
    public string Content()
    {
        return content;
    }
    /// <summary>
    /// 字符串模式下保存的XML内容
    /// </summary>
    private void Content(string value)
    {
        this.content = value;
    }
    /// <summary>
    /// 读取XML文档节点内容。
    /// </summary>
    /// <param name="rootnode">XML文档上头的节点</param>
    /// <param name="firstkey">第二层节点</param>
    /// <param name="defaultValue">不符合情况下的默认值</param>
    public string GetText(string rootnode, string firstkey, string defaultValue)
    {
        string ret = defaultValue;
        // Until a document is loaded or created, every read returns the default.
        if (!isLoaded)
        {
            return ret;
        }
        if (this.lowerCaseNames)
        {
            rootnode = rootnode.ToLower();
            firstkey = firstkey.ToLower();
        }
        // Names are evaluated as XPath relative to the root, and only the first match is used. A
        // name such as a/b therefore reaches a nested node.
        sectionNode = root.SelectSingleNode(rootnode);
        if (sectionNode == null)
        {
            return ret;
        }
        keyNode = sectionNode.SelectSingleNode(firstkey);
        if (keyNode == null)
        {
            return ret;
        }
        // InnerText joins the text of all descendants.
        ret = keyNode.InnerText;
        return ret;
    }
    /// <summary>
    /// 读取XML文档节点内容并转换为bool型，节点为空时返回缺省数据。
    /// </summary>
    /// <param name="rootnode">XML文档上头的节点</param>
    /// <param name="firstkey">节点</param>
    /// <param name="defaultValue">不符合情况下的默认值</param>
    public bool GetBool(string rootnode, string firstkey, bool defaultValue)
    {
        bool ret = defaultValue;
        string result = GetText(rootnode, firstkey, System.String.Empty);
        // An empty node gives the default. Other text must be True or False in any case, or
        // Convert.ToBoolean throws. For example, "1" throws.
        if (result != System.String.Empty)
        {
            ret = System.Convert.ToBoolean(result);
        }
        return ret;
    }
    /// <summary>
    /// 读取XML文档节点内容并转换为Int型，节点为空时返回缺省数据。
    /// </summary>
    /// <param name="rootnode">XML文档上头的节点</param>
    /// <param name="firstkey">节点</param>
    /// <param name="defaultValue">不符合情况下的默认值</param>
    public int GetInt(string rootnode, string firstkey, int defaultValue)
    {
        int ret = defaultValue;
        string result = GetText(rootnode, firstkey, System.String.Empty);
        if (result != System.String.Empty)
        {
            // Non-numeric or out-of-range text throws here instead of returning the default.
            ret = System.Convert.ToInt32(result);
        }
        return ret;
    }
    /// <summary>
    /// 写XML文档节点内容。
    /// </summary>
    /// <param name="rootnode">XML文档上头的节点</param>
    /// <param name="firstkey">第二层节点</param>
    /// <param name="val">用来替换文档内容的新值</param>
    /// <param name="saveafterchange">写入后保存</param>
    public void SetText(string rootnode, string firstkey, string val, bool saveafterchange)
    {
        if (!isLoaded)
        {
            // A missing or unparsable source starts a new document. In file mode, the next Save
            // replaces the file with that document, and first keeps a file that could not be read.
            CreateEmpty();
        }
        if (this.lowerCaseNames)
        {
            rootnode = rootnode.ToLower();
            firstkey = firstkey.ToLower();
        }
        sectionNode = root.SelectSingleNode(rootnode);
        if (sectionNode == null)
        {
            // Created without a namespace so that the unprefixed XPath above finds it next time.
            XmlNode newNode = this.document.CreateNode(System.Xml.XmlNodeType.Element, rootnode, System.String.Empty);
            root.AppendChild(newNode);
            sectionNode = newNode;
        }
        keyNode = sectionNode.SelectSingleNode(firstkey);
        if (keyNode == null)
        {
            XmlNode newNode = this.document.CreateNode(System.Xml.XmlNodeType.Element, firstkey, System.String.Empty);
            sectionNode.AppendChild(newNode);
            keyNode = newNode;
        }
        keyNode.InnerText = val;
        if (saveafterchange)
        {
            Save();
        }
    }
    /// <summary>
    /// 写XML文档节点内容。
    /// </summary>
    /// <param name="rootnode">XML文档上头的节点</param>
    /// <param name="firstkey">第二层节点</param>
    /// <param name="val">用来替换文档内容的新值</param>
    /// <param name="saveafterchange">写入后保存</param>
    public void SetBool(string rootnode, string firstkey, bool val, bool saveafterchange)
    {
        // Convert.ToString writes True or False, which GetBool reads back.
        SetText(rootnode, firstkey, System.Convert.ToString(val), saveafterchange);
    }
    /// <summary>
    /// 写XML文档节点内容。
    /// </summary>
    /// <param name="rootnode">XML文档上头的节点</param>
    /// <param name="firstkey">第二层节点</param>
    /// <param name="val">用来替换文档内容的新值</param>
    /// <param name="saveafterchange">写入后保存</param>
    public void SetInt(string rootnode, string firstkey, int val, bool saveafterchange)
    {
        SetText(rootnode, firstkey, System.Convert.ToString(val), saveafterchange);
    }
    /// <summary>
    /// 保存XML文档到文件或字符串。
    /// </summary>
    public void Save()
    {
        if (loadFailed)
        {
            File.Copy(source, source + ".bak", true);//保留无法读取的原文件
            loadFailed = false;
        }
        if (!isLoaded)
        {
            CreateEmpty();
        }
        if (isFile)
        {
            document.Save(source); //保存到硬盘文件
        }
        else
        {
            System.IO.StringWriter sw = new System.IO.StringWriter();
            document.Save(sw); //输出到字符串
            Content(sw.ToString());
        }
    }
    /// <summary>
    /// 释放XML文档对象。
    /// </summary>
    public void Close()
    {
        document = null;
    }
    /// <summary>
    /// 初始化函数，构造函数直接调用
    /// </summary>
    private void Initialize()
    {
        StringReader sr = default;
        isLoaded = false;
        if (isFile)
        {
            if (!System.IO.File.Exists(source))
            {
                // A missing file leaves isLoaded false. Reads return defaults, and the first write
                // creates a new document.
                return; //文件不存在就不再初始化了
            }
        }
        else
        {
            if (System.String.IsNullOrEmpty(source))
            {
                return; //没有内容
            }
        }
        document = new System.Xml.XmlDocument();
        // With no resolver, external DTDs and entities are not fetched during Load.
        document.XmlResolver = null;
        try
        {
            if (isFile)
            {
                document.Load(source);//来自文件
            }
            else
            {
                using (sr = new System.IO.StringReader(source)) //source为xml字符串
                {
                    document.Load(sr); //来自字符串
                }
            }
        }
        catch
        {
            // Malformed XML is treated like a missing source, and isLoaded stays false. A file that
            // could not be read is copied beside itself (.bak) by Save before it is replaced.
            loadFailed = isFile;
            return;
        }
        root = document.DocumentElement; //获取根元素
        isLoaded = true;
    }
    /// <summary>
    /// 创建只含默认根节点的新文档
    /// </summary>
    private void CreateEmpty()
    {
        document = new System.Xml.XmlDocument();
        // The declaration must be appended before the root element, because XmlDocument rejects
        // one placed after it.
        XmlNode declaration = document.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, System.String.Empty, System.String.Empty);
        document.AppendChild(declaration);
        // defaultRoot is already lower-cased by the constructor when lowerCaseNames is set.
        XmlElement rootElement = document.CreateElement(string.Empty, this.defaultRoot, System.String.Empty);
        document.AppendChild(rootElement);
        root = rootElement;
        isLoaded = true;
    }
}
