/*
 * Models per-user settings for XML serialization, keyed by the systemuserid Key and covering home
 * page, paging, working hours and time-zone data. Time-zone rules are split into separate
 * CrmNumber fields for the standard and daylight parts, each with a year, month, day, day of week,
 * hour, minute and second, plus a bias.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class usersettings : BusinessEntity {
		public CrmNumber advancedfindstartupmode;
		public UniqueIdentifier businessunitid;
		public Lookup createdby;
		public CrmDateTime createdon;
		public CrmNumber defaultcalendarview;
		public string homepagearea;
		public string homepagesubarea;
		public CrmBoolean ignoreunsolicitedemail;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public CrmNumber nexttrackingnumber;
		/// <summary>
		/// paginglimit is an int wrapper, and no range is enforced here.
		/// </summary>
		public CrmNumber paginglimit;
		public Key systemuserid;
		public CrmNumber timezonebias;
		public CrmNumber timezonecode;
		public CrmNumber timezonedaylightbias;
		public CrmNumber timezonedaylightday;
		public CrmNumber timezonedaylightdayofweek;
		public CrmNumber timezonedaylighthour;
		public CrmNumber timezonedaylightminute;
		public CrmNumber timezonedaylightmonth;
		public CrmNumber timezonedaylightsecond;
		public CrmNumber timezonedaylightyear;
		public CrmNumber timezonestandardbias;
		public CrmNumber timezonestandardday;
		public CrmNumber timezonestandarddayofweek;
		public CrmNumber timezonestandardhour;
		public CrmNumber timezonestandardminute;
		public CrmNumber timezonestandardmonth;
		public CrmNumber timezonestandardsecond;
		public CrmNumber timezonestandardyear;
		public CrmNumber trackingtokenid;
		public string userprofile;
		/// <summary>
		/// workdaystarttime and workdaystoptime are plain strings, so this class applies no time
		/// format.
		/// </summary>
		public string workdaystarttime;
		public string workdaystoptime;
	}
}
