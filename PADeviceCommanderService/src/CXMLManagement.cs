using System;
using System.Data;
using System.IO;
using System.Reflection;

namespace PADeviceCommanderService
{
    /// <summary>
    /// Keeps CMonitoringConnectionProperties in one XML file in sPath: a table with one row, a
    /// column for each field.
    /// </summary>
    public class CXMLManagement
    {
        public const string sFileName = "MonitoringConnectionProperties.xml";

        private string sFullName;
        private CMonitoringConnectionProperties _CMonitoringConnectionProperties;

        public CXMLManagement(string sPath, CMonitoringConnectionProperties MonitoringConnectionProperties)
        {
            sFullName = Path.Combine(sPath, sFileName);
            _CMonitoringConnectionProperties = MonitoringConnectionProperties;
        }

        /// <summary>
        /// dtData is given the table that was written.
        /// </summary>
        public bool WriteMonitoringConnectionPropertyFile(ref object dtData)
        {
            return WritePropertyFile(sFullName, _CMonitoringConnectionProperties, ref dtData);
        }

        /// <summary>
        /// Fields the file does not hold keep their values; dtData is given the table read.
        /// </summary>
        public bool ReadMonitoringConnectionPropertyFile(ref object dtData)
        {
            return ReadPropertyFile(sFullName, _CMonitoringConnectionProperties, ref dtData);
        }

        /// <summary>
        /// Writes the public fields of oProperties as a table with one row, a column for each.
        /// BradaLin keeps its own settings the same way.
        /// </summary>
        public static bool WritePropertyFile(string sFullName, object oProperties, ref object dtData)
        {
            try
            {
                DataTable dtProperties = new DataTable(oProperties.GetType().Name);
                DataRow drProperties = dtProperties.NewRow();
                foreach (FieldInfo fiField in oProperties.GetType().GetFields())
                {
                    dtProperties.Columns.Add(fiField.Name, fiField.FieldType);
                    drProperties[fiField.Name] = fiField.GetValue(oProperties);
                }
                dtProperties.Rows.Add(drProperties);
                dtProperties.WriteXml(sFullName, XmlWriteMode.WriteSchema);
                dtData = dtProperties;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool ReadPropertyFile(string sFullName, object oProperties, ref object dtData)
        {
            try
            {
                DataTable dtProperties = new DataTable();
                dtProperties.ReadXml(sFullName);
                DataRow drProperties = dtProperties.Rows[0];
                foreach (FieldInfo fiField in oProperties.GetType().GetFields())
                {
                    if (dtProperties.Columns.Contains(fiField.Name) && drProperties[fiField.Name] != DBNull.Value)
                        fiField.SetValue(oProperties, drProperties[fiField.Name]);
                }
                dtData = dtProperties;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CheckMonitoringConnectionPropertyFileExist(ref object dtData)
        {
            return File.Exists(sFullName);
        }
    }
}
