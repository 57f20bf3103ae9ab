// Stand-in für ETS3s Interop-Assembly EIBA.Interop.EtecDOM (ETS3 selbst wird nicht nachgebaut).
// Nur die Typen und Member, die das Plug-in aufruft; die Datenbank liegt im Speicher
// und wird mit Device.Load aus einer XML-Gerätedatei gefüllt (Aufbau: example/Device.xml).
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace EIBA.Interop.EtecDOM
{
    public enum EtecBaseType { etcNone, etcNumber, etcString, etcText, etcEnum, etcBool }

    public enum EtecParameterAccessRight { etcNoAccess, etcReadAccess, etcReadWriteAccess }

    /// <summary>
    /// An empty struct in this stub, unlike the _RemotableHandle that type-library import generates
    /// for a window handle, which carries a context flag and a handle union.
    /// </summary>
    public struct _RemotableHandle { }

    public interface IDeviceParameterDialog
    {
        void SetObjects(uint cObjects, ref object ppUnk);
        void ShowModal(ref _RemotableHandle hWndOwner);
    }

    public interface UIParameters : IEnumerable { int Count { get; } }
    public interface RefUIParameters : IEnumerable { int Count { get; } }
    public interface ICommunicationObjects { }
    public interface IRefCommunicationObjects : IEnumerable { int Count { get; } }

    public interface IDeviceParameters : IEnumerable
    {
        int Count { get; }
        object get__Item(object index);
        object GetObject(string sPath);
    }

    public interface IDeviceCommunicationObjects
    {
        int Count { get; }
        object get__Item(object index);
    }

    public interface IParameterEnumValue
    {
        int DisplayOrder { get; }
        string DisplayedValue { get; }
        int RealValue { get; }
    }

    public interface IParameterType
    {
        string Name { get; }
        EtecBaseType BaseType { get; }
        uint SizeInBits { get; }
        string Description { get; }
        object MinimumValue { get; }
        object MaximumValue { get; }
        IEnumerable ParameterEnumValues { get; }
    }

    public interface ParameterType : IParameterType { }

    public interface IUIParameter
    {
        string Name { get; }
        string Description { get; }
        int DisplayOrder { get; }
        int UniqueNumber { get; }
        bool IsPageParameter { get; }
        object DefaultValue { get; }
        ParameterType ParameterType { get; }
        EtecParameterAccessRight LowAccess { get; }
        IUIParameter ParentParameter { get; }
        RefUIParameters DependentParameters { get; }
        IRefCommunicationObjects DependentCommunicationObjects { get; }
        string get_Path(UIParameters pCollection);
    }

    public interface ICommunicationObject
    {
        IUIParameter ParentParameter { get; }
        string get_Path(ICommunicationObjects pCollection);
    }

    public interface IDeviceParameter
    {
        string Name { get; }
        IUIParameter Parameter { get; }
        bool Visible { get; }
        object Value { get; set; }
        string get_Path(IDeviceParameters pCollection);
    }

    public interface IDeviceCommunicationObject
    {
        string Name { get; }
        ICommunicationObject CommunicationObject { get; }
        ICollection Associations { get; }
        object Parent { get; }
        string get_Path(IDeviceCommunicationObjects pCollection);
    }

    public interface IApplicationProgram
    {
        string DeviceType { get; }
        string Version { get; }
        RefUIParameters TopLevelParameters { get; }
        UIParameters UIParameters { get; }
        ICommunicationObjects CommunicationObjects { get; }
    }

    public interface IDevice
    {
        string Name { get; }
        string Description { get; }
        string IndividualAddressText { get; }
        IApplicationProgram ApplicationProgram { get; }
        IDeviceParameters DeviceParameters { get; }
        IDeviceCommunicationObjects DeviceCommunicationObjects { get; }
    }

    /// <summary>
    /// Sammlung mit 1-basiertem Index und Suche über den Pfad; unbekannter Pfad wirft wie in ETS3.
    /// </summary>
    public class EtecCollection : UIParameters, RefUIParameters, ICommunicationObjects, IRefCommunicationObjects,
                                  IDeviceParameters, IDeviceCommunicationObjects
    {
        private ArrayList m_alItems = new ArrayList();
        private Hashtable m_htPath = new Hashtable();

        public void Add(string sPath, object oItem)
        {
            m_alItems.Add(oItem);
            m_htPath[sPath] = oItem;
        }

        public int Count { get { return m_alItems.Count; } }

        public object get__Item(object index)
        {
            return m_alItems[Convert.ToInt32(index) - 1];
        }

        public object GetObject(string sPath)
        {
            if (!m_htPath.ContainsKey(sPath))
            {
                throw new COMException("Object not found: " + sPath, unchecked((int)0x80070057));
            }
            return m_htPath[sPath];
        }

        public IEnumerator GetEnumerator() { return m_alItems.GetEnumerator(); }
    }

    public class ParameterEnumValue : IParameterEnumValue
    {
        public int DisplayOrder { get; set; }
        public string DisplayedValue { get; set; }
        public int RealValue { get; set; }
    }

    public class ParameterTypeClass : ParameterType
    {
        public string Name { get; set; }
        public EtecBaseType BaseType { get; set; }
        public uint SizeInBits { get; set; }
        public string Description { get; set; }
        public object MinimumValue { get; set; }
        public object MaximumValue { get; set; }
        public ArrayList m_alEnumValues = new ArrayList();
        public IEnumerable ParameterEnumValues { get { return m_alEnumValues; } }

        /// <summary>
        /// Wandelt einen Wert aus der Datei oder vom Plug-in in die Form des Typs (Text oder Zahl).
        /// </summary>
        public object Convert(object oValue)
        {
            if (oValue == null || oValue is DBNull)
            {
                return DBNull.Value;
            }
            if (BaseType == EtecBaseType.etcText || BaseType == EtecBaseType.etcNone)
            {
                return System.Convert.ToString(oValue, CultureInfo.InvariantCulture);
            }
            return System.Convert.ToInt32(oValue, CultureInfo.InvariantCulture);
        }
    }

    public class UIParameter : IUIParameter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int UniqueNumber { get; set; }
        public bool IsPageParameter { get; set; }
        public object DefaultValue { get; set; }
        public ParameterType ParameterType { get; set; }
        public EtecParameterAccessRight LowAccess { get; set; }
        public IUIParameter ParentParameter { get; set; }
        public string m_sShowWhen;
        public EtecCollection m_Dependent = new EtecCollection();
        public EtecCollection m_DependentObjects = new EtecCollection();
        public RefUIParameters DependentParameters { get { return m_Dependent; } }
        public IRefCommunicationObjects DependentCommunicationObjects { get { return m_DependentObjects; } }
        public string get_Path(UIParameters pCollection) { return "P-" + UniqueNumber; }
    }

    public class CommunicationObject : ICommunicationObject
    {
        public int m_nNumber;
        public IUIParameter ParentParameter { get; set; }
        public string get_Path(ICommunicationObjects pCollection) { return "O-" + m_nNumber; }
    }

    public class DeviceParameter : IDeviceParameter
    {
        private Device m_Device;
        private UIParameter m_UIParameter;
        private object m_oValue;

        public DeviceParameter(Device device, UIParameter uiParameter, object oValue)
        {
            m_Device = device;
            m_UIParameter = uiParameter;
            m_oValue = oValue;
        }

        public string Name { get { return m_UIParameter.Name; } }
        public IUIParameter Parameter { get { return m_UIParameter; } }

        /// <summary>
        /// Wie ETS3s Datenbank: ein Wert, den der Typ nicht fassen kann oder der außerhalb von
        /// Minimum..Maximum liegt, wird mit einer COMException abgewiesen; der alte Wert bleibt.
        /// </summary>
        public object Value
        {
            get { return m_oValue; }
            set
            {
                ParameterTypeClass type = (ParameterTypeClass)m_UIParameter.ParameterType;
                object oValue;
                try
                {
                    oValue = type.Convert(value);
                }
                catch (SystemException e)
                {
                    throw new COMException(e.Message, unchecked((int)0x80020005)); // DISP_E_TYPEMISMATCH
                }
                if (oValue is int && type.MinimumValue is int && type.MaximumValue is int
                    && ((int)oValue < (int)type.MinimumValue || (int)oValue > (int)type.MaximumValue))
                {
                    throw new COMException("Value out of range: " + oValue, unchecked((int)0x8002000A)); // DISP_E_OVERFLOW
                }
                m_oValue = oValue;
            }
        }

        /// <summary>
        /// Sichtbar, wenn der Elternparameter sichtbar ist und dessen Wert dem Anzeigewert entspricht.
        /// </summary>
        public bool Visible
        {
            get
            {
                IUIParameter uiParent = m_UIParameter.ParentParameter;
                if (uiParent == null)
                {
                    return true;
                }
                DeviceParameter devParent = (DeviceParameter)m_Device.m_DeviceParameters.GetObject(uiParent.get_Path(null));
                if (devParent.Visible == false)
                {
                    return false;
                }
                return m_UIParameter.m_sShowWhen == null || m_UIParameter.m_sShowWhen == System.Convert.ToString(devParent.Value, CultureInfo.InvariantCulture);
            }
        }

        public string get_Path(IDeviceParameters pCollection) { return m_UIParameter.get_Path(null); }
    }

    public class DeviceCommunicationObject : IDeviceCommunicationObject
    {
        public string Name { get; set; }
        public ICommunicationObject CommunicationObject { get; set; }
        public ICollection Associations { get; set; }
        public object Parent { get; set; }
        public string get_Path(IDeviceCommunicationObjects pCollection) { return CommunicationObject.get_Path(null); }
    }

    public class ApplicationProgram : IApplicationProgram
    {
        public string DeviceType { get; set; }
        public string Version { get; set; }
        public EtecCollection m_TopLevel = new EtecCollection();
        public EtecCollection m_UIParameters = new EtecCollection();
        public EtecCollection m_CommunicationObjects = new EtecCollection();
        public RefUIParameters TopLevelParameters { get { return m_TopLevel; } }
        public UIParameters UIParameters { get { return m_UIParameters; } }
        public ICommunicationObjects CommunicationObjects { get { return m_CommunicationObjects; } }
    }

    public class Device : IDevice
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string IndividualAddressText { get; set; }
        public ApplicationProgram m_Program = new ApplicationProgram();
        public EtecCollection m_DeviceParameters = new EtecCollection();
        public EtecCollection m_DeviceObjects = new EtecCollection();
        public IApplicationProgram ApplicationProgram { get { return m_Program; } }
        public IDeviceParameters DeviceParameters { get { return m_DeviceParameters; } }
        public IDeviceCommunicationObjects DeviceCommunicationObjects { get { return m_DeviceObjects; } }

        private Hashtable m_htTypes = new Hashtable();
        private Hashtable m_htByName = new Hashtable();

        /// <summary>
        /// Liest eine Gerätedatei (Gerät, Applikation, Parametertypen, Parameterbaum, Kommunikationsobjekte).
        /// </summary>
        public static Device Load(string sFile)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(sFile);
            XmlElement xmlDevice = xmlDoc.DocumentElement;

            Device device = new Device();
            device.Name = xmlDevice.GetAttribute("name");
            device.Description = xmlDevice.GetAttribute("description");
            device.IndividualAddressText = xmlDevice.GetAttribute("address");
            device.m_Program.DeviceType = xmlDevice.GetAttribute("deviceType");
            device.m_Program.Version = xmlDevice.GetAttribute("version");

            foreach (XmlElement xmlType in xmlDevice.GetElementsByTagName("ParameterType"))
            {
                ParameterTypeClass type = new ParameterTypeClass();
                type.Name = xmlType.GetAttribute("name");
                type.BaseType = (EtecBaseType)Enum.Parse(typeof(EtecBaseType), "etc" + xmlType.GetAttribute("base"));
                type.SizeInBits = Convert.ToUInt32(Attribute(xmlType, "bits", "0"));
                type.Description = xmlType.GetAttribute("description");
                type.MinimumValue = type.Convert(Attribute(xmlType, "min", null));
                type.MaximumValue = type.Convert(Attribute(xmlType, "max", null));
                foreach (XmlElement xmlEnum in xmlType.GetElementsByTagName("Enum"))
                {
                    ParameterEnumValue enumValue = new ParameterEnumValue();
                    enumValue.RealValue = Convert.ToInt32(xmlEnum.GetAttribute("value"));
                    enumValue.DisplayedValue = xmlEnum.GetAttribute("text");
                    enumValue.DisplayOrder = Convert.ToInt32(xmlEnum.GetAttribute("order"));
                    type.m_alEnumValues.Add(enumValue);
                }
                device.m_htTypes[type.Name] = type;
            }

            foreach (XmlNode xmlNode in xmlDevice.ChildNodes)
            {
                if (xmlNode.Name == "Parameter")
                {
                    UIParameter uiTop = device.LoadParameter((XmlElement)xmlNode, null);
                    device.m_Program.m_TopLevel.Add(uiTop.get_Path(null), uiTop);
                }
            }

            int nNumber = 0;
            foreach (XmlElement xmlObject in xmlDevice.GetElementsByTagName("CommunicationObject"))
            {
                nNumber++;
                CommunicationObject comObj = new CommunicationObject();
                comObj.m_nNumber = nNumber;
                UIParameter uiParent = (UIParameter)device.m_htByName[xmlObject.GetAttribute("parameter")];
                comObj.ParentParameter = uiParent;
                uiParent.m_DependentObjects.Add(comObj.get_Path(null), comObj);
                device.m_Program.m_CommunicationObjects.Add(comObj.get_Path(null), comObj);

                DeviceCommunicationObject devObj = new DeviceCommunicationObject();
                devObj.Name = xmlObject.GetAttribute("name");
                devObj.CommunicationObject = comObj;
                devObj.Associations = new object[Convert.ToInt32(Attribute(xmlObject, "links", "0"))];
                devObj.Parent = device;
                device.m_DeviceObjects.Add(comObj.get_Path(null), devObj);
            }
            return device;
        }

        private UIParameter LoadParameter(XmlElement xmlPara, UIParameter uiParent)
        {
            UIParameter uiPara = new UIParameter();
            uiPara.Name = xmlPara.GetAttribute("name");
            uiPara.Description = xmlPara.GetAttribute("description");
            uiPara.DisplayOrder = Convert.ToInt32(xmlPara.GetAttribute("order"));
            uiPara.UniqueNumber = Convert.ToInt32(xmlPara.GetAttribute("number"));
            uiPara.IsPageParameter = Attribute(xmlPara, "page", "false") == "true";
            ParameterTypeClass type = (ParameterTypeClass)m_htTypes[xmlPara.GetAttribute("type")];
            uiPara.ParameterType = type;
            uiPara.DefaultValue = type.Convert(Attribute(xmlPara, "default", null));
            uiPara.LowAccess = (EtecParameterAccessRight)Enum.Parse(typeof(EtecParameterAccessRight), "etc" + Attribute(xmlPara, "access", "ReadWrite") + "Access");
            uiPara.ParentParameter = uiParent;
            uiPara.m_sShowWhen = Attribute(xmlPara, "when", null);

            m_htByName[uiPara.Name] = uiPara;
            m_Program.m_UIParameters.Add(uiPara.get_Path(null), uiPara);
            // ein defekter Produktdatenbankeintrag fehlt am Gerät (device="false")
            if (Attribute(xmlPara, "device", "true") == "true")
            {
                m_DeviceParameters.Add(uiPara.get_Path(null), new DeviceParameter(this, uiPara, type.Convert(Attribute(xmlPara, "value", Attribute(xmlPara, "default", null)))));
            }
            foreach (XmlNode xmlChild in xmlPara.ChildNodes)
            {
                if (xmlChild.Name == "Parameter")
                {
                    UIParameter uiChild = LoadParameter((XmlElement)xmlChild, uiPara);
                    uiPara.m_Dependent.Add(uiChild.get_Path(null), uiChild);
                }
            }
            return uiPara;
        }

        private static string Attribute(XmlElement xmlElement, string sName, string sDefault)
        {
            return xmlElement.HasAttribute(sName) ? xmlElement.GetAttribute(sName) : sDefault;
        }
    }
}
