/// <summary>
/// Language codes numbered 0 to 22 explicitly, ending with a Gibberish entry.
/// </summary>
public enum LanguageEnum
{
	da = 0,
	de = 1,
	en = 2,
	es = 3,
	fi = 4,
	fr = 5,
	it = 6,
	ja = 7,
	ko = 8,
	nl = 9,
	no = 10,
	pl = 11,
	pt = 12,
	pt_br = 13,
	ru = 14,
	sv = 15,
	th = 16,
	tr = 17,
	us = 18,
	vi = 19,
	zh_cn = 20,
	zh_tw = 21,
	Gibberish = 22
}
