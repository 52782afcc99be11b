/*
 * Orders log verbosity from off (0) up to most detailed (5).
 */
namespace AlriLin
{
public enum BTBCOLLogLevel {
  BTBCOL_NOLOG = 0,
  BTBCOL_ERROR = 1,
  BTBCOL_WARNING = 2,
  BTBCOL_INFO = 3,
  BTBCOL_DEBUG = 4,
  BTBCOL_TRACE = 5,
}
} //End of namespace
