/*
 * Numbers the serializable kinds of smart value, from SCHEDULE_TYPE = 0 to DATE = 14.
 */
namespace OPSupport{using System;[Serializable]public enum SmartValueType{SCHEDULE_TYPE=0,DAILY_SCHEDULE=1,EXCEPTION_SCHEDULE=2,SPECIAL_EVENT=3,STATUS_FLAGS=4,OPTIMAL_START_STOP=5,SCHEDULE_VALUE=6,MEMBER=7,MEMBERLIST=8,TIMEVALUE=9,FILTERMEMBERLIST=10,DATE_RANGE_V1=11,
DATE_RECURRENCE_VALUE=12,SCHEDULE=13,DATE=14}}
