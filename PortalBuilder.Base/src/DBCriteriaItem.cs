/*
 * Serializable data holder for one criteria condition: a column name, a value and two operator
 * strings, with no validation or logic of its own. DBCriteria serializes arrays of it.
 */
using System;

namespace PortalBuilder.Base
{
    [Serializable]
    public class DBCriteriaItem
    {
        private String m_ColumnName = String.Empty;
        private String m_ValueOperator = String.Empty;
        private String m_Operator = String.Empty;
        /// <summary>
        /// Unlike the other three fields, Value starts as null rather than an empty string, so
        /// readers must allow for null.
        /// </summary>
        private String m_Value;
        public DBCriteriaItem()
        {
        }
        public String ColumnName
        {
            get
            {
                return this.m_ColumnName;
            }
            set
            {
                this.m_ColumnName = value;
            }
        }
        public String Value
        {
            get
            {
                return this.m_Value;
            }
            set
            {
                this.m_Value = value;
            }
        }
        public String ValueOperator
        {
            get
            {
                return this.m_ValueOperator;
            }
            set
            {
                this.m_ValueOperator = value;
            }
        }
        public String Operator
        {
            get
            {
                return this.m_Operator;
            }
            set
            {
                this.m_Operator = value;
            }
        }
    }
}
