/*
 * Holds configuration values in properties that return their private backing fields, and all but
 * Version also set them with no checks, so null, zero or negative values are stored as given. Most
 * values belong to one instance, but the type and manual settings and the version string are
 * static and so are shared by all instances. The values are plain fields, so they can be set in
 * any order, and defaults apply until a setter runs.
 */
using System;

namespace Alritec.Printer.Alritec.Util
{
    public class SysConfig
    {
        /// <summary>
        /// Static and with no setter in this class, so Version returns this same field for every
        /// caller; it is null until assigned.
        /// </summary>
        private static string _printVersion;

        /// <summary>
        /// These string settings start as null, so their getters return null until a caller sets
        /// them.
        /// </summary>
        private string _xmlPath = null;
        private string _fpdm = null;
        private string _sfphm = null;
        private string _efphm = null;
        private bool _isFp = false;

        /// <summary>
        /// WaitTime returns 10000 until set; the setter accepts any int, including zero or
        /// negatives.
        /// </summary>
        private int _WaitTime = 10000;

        /// <summary>
        /// These int settings start at 0, and maxLog starts at 5; no range is enforced, so code
        /// that reads them must cope with any int.
        /// </summary>
        private int _ispem = 0;
        private int _islog = 0;
        private int _ispd = 0;
        private int _maxLog = 5;

        /// <summary>
        /// These static fields back the instance properties type and isManual, so they start at 0
        /// and false for all instances.
        /// </summary>
        private static int _type;
        private static bool _isManual;

        /// <summary>
        /// No initializer, so StrURL is null until set.
        /// </summary>
        private string _strUrl;
        
        private string _xfsh;
        private string _kpjh;
        private string _zdhm;


        public string StrURL
        {
            get
            {
                return _strUrl;
            }
            set
            {
                _strUrl = value;
            }
        }

        /// <summary>
        /// Static, so callers read it from the class without creating a SysConfig.
        /// </summary>
        public static String Version
        {
            get
            {
                return SysConfig._printVersion;
            }
        }

        public string xmlPath
        {
            get
            {
                return _xmlPath;
            }
            set
            {
                _xmlPath = value;
            }
        }


        public string fpdm
        {
            get
            {
                return _fpdm;
            }
            set
            {
                _fpdm = value;
            }
        }

        public string sfphm
        {
            get
            {
                return _sfphm;
            }
            set
            {
                _sfphm = value;
            }
        }

        public string efphm
        {
            get
            {
                return _efphm;
            }
            set
            {
                _efphm = value;
            }
        }

        public bool isFp
        {
            get
            {
                return _isFp;
            }
            set
            {
                _isFp = value;
            }
        }

        public int WaitTime
        {
            get
            {
                return _WaitTime;
            }
            set
            {
                _WaitTime = value;
            }
        }

        public int ISPEM
        {
            get
            {
                return _ispem;
            }
            set
            {
                _ispem = value;
            }
        }

        public int islog
        {
            get
            {
                return _islog;
            }
            set
            {
                _islog = value;
            }
        }

        public int ispd
        {
            get
            {
                return _ispd;
            }
            set
            {
                _ispd = value;
            }
        }

        public int maxLog
        {
            get
            {
                return _maxLog;
            }
            set
            {
                _maxLog = value;
            }
        }

        /// <summary>
        /// Setting this on one instance changes it for all of them: after a.type = 2, new
        /// SysConfig().type also returns 2.
        /// </summary>
        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Shared like type: a value set through any instance is what every other instance reads.
        /// </summary>
        public bool isManual
        {
            get
            {
                return _isManual;
            }
            set
            {
                _isManual = value;
            }
        }

        public string xfsh
        {
            get
            {
                return _xfsh;
            }
            set
            {
                _xfsh = value;
            }
        }

        public string kpjh
        {
            get
            {
                return _kpjh;
            }
            set
            {
                _kpjh = value;
            }
        }

        public string zdhm
        {
            get
            {
                return _zdhm;
            }
            set
            {
                _zdhm = value;
            }
        }
    }
}
