/*
 * Stand-in for the native PDF engine (ABCpdf14-64.dll / libABCpdf14-64.so), which is the maker's binary
 * and can't be had. It exports every entry point that the built code calls through DllImport and keeps
 * only the state its callers set and read back: handles, the values put on them (kept per handle and
 * name), page and object numbers, a document's catalog, page tree and pages, and the objects the code
 * writes as object text, read into atoms. It computes nothing the engine would: no layout, text measuring
 * or rendering, and it reads no PDF file but its own. Save writes a bare PDF with empty pages and a line
 * naming the page count; Read takes back only that line. Licence answers always refuse: no licence is
 * valid, the licence type is None, installing one fails.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>
#include <pthread.h>

#define EXPORT __attribute__((visibility("default")))

typedef struct prop { char *key; int64_t i; double d; void *p; char *s; struct prop *next; } prop;
typedef struct obj { char cls[32]; int nextId; int pageCount; int pageCap; int *pages; int page; prop *props; } obj;
typedef struct { void *Font; uint8_t IsPrivateB; } XConstruct;
typedef struct { int32_t Width, Height, PixelFormat, Stride; void *Scan0; void *NData; } BitmapDataStruct;

static pthread_mutex_t lk = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static int lock_(void) { pthread_mutex_lock(&lk); return 0; }
static void unlock_(int *g) { (void)g; pthread_mutex_unlock(&lk); }
/* Every entry point holds the one lock for its whole call. */
#define GUARD int guard_ __attribute__((cleanup(unlock_))) = lock_(); (void)guard_
static obj **objs; static size_t nobjs, capobjs;
static obj *core;

static obj *obj_new(const char *cls) {
	obj *o = calloc(1, sizeof(obj));
	strncpy(o->cls, cls, sizeof(o->cls) - 1);
	o->nextId = 1;
	if (nobjs == capobjs) { capobjs = capobjs ? capobjs * 2 : 256; objs = realloc(objs, capobjs * sizeof(obj *)); }
	objs[nobjs++] = o;
	return o;
}
static obj *as_obj(void *p) {
	if (!p) return NULL;
	for (size_t i = nobjs; i > 0; i--) if (objs[i - 1] == p) return objs[i - 1];
	return NULL;
}
static char *u8(const uint16_t *w) {
	if (!w) return strdup("");
	size_t n = 0; while (w[n]) n++;
	char *s = malloc(n * 3 + 1), *q = s;
	for (size_t i = 0; i < n; i++) {
		uint32_t c = w[i];
		if (c < 0x80) *q++ = (char)c;
		else if (c < 0x800) { *q++ = (char)(0xC0 | (c >> 6)); *q++ = (char)(0x80 | (c & 0x3F)); }
		else { *q++ = (char)(0xE0 | (c >> 12)); *q++ = (char)(0x80 | ((c >> 6) & 0x3F)); *q++ = (char)(0x80 | (c & 0x3F)); }
	}
	*q = 0; return s;
}
static uint16_t *u16(const char *s, size_t extra, size_t *outLen) {
	size_t n = s ? strlen(s) : 0;
	uint16_t *w = malloc(extra + (n + 1) * 2), *p = (uint16_t *)((char *)w + extra);
	size_t k = 0;
	for (size_t i = 0; i < n; k++) {
		unsigned char c = (unsigned char)s[i];
		if (c < 0x80) { p[k] = c; i++; }
		else if ((c & 0xE0) == 0xC0 && i + 1 < n) { p[k] = (uint16_t)(((c & 0x1F) << 6) | (s[i + 1] & 0x3F)); i += 2; }
		else if (i + 2 < n) { p[k] = (uint16_t)(((c & 0x0F) << 12) | ((s[i + 1] & 0x3F) << 6) | (s[i + 2] & 0x3F)); i += 3; }
		else { p[k] = '?'; i++; }
	}
	p[k] = 0; if (outLen) *outLen = k; return w;
}
/* A returned LPWSTR: the marshaller frees it with free(); a returned BSTR is made by bstr(). */
static uint16_t *ret_str(const char *s) { return u16(s ? s : "", 0, NULL); }
/* An out BSTR: length at offset 4 of an 8-byte prefix, as the runtime's BSTR free expects here. */
static void *bstr(const char *s) {
	size_t n; uint16_t *w = u16(s, 8, &n);
	*(uint32_t *)((char *)w + 4) = (uint32_t)(n * 2);
	return (char *)w + 8;
}
static prop *find(obj *o, const char *key, int make) {
	if (!o) return NULL;
	for (prop *p = o->props; p; p = p->next) if (!strcmp(p->key, key)) return p;
	if (!make) return NULL;
	prop *p = calloc(1, sizeof(prop)); p->key = strdup(key); p->next = o->props; o->props = p; return p;
}
static void copy_props(obj *to, obj *from) {
	if (!to || !from || to == from) return;
	for (prop *p = from->props; p; p = p->next) {
		prop *q = find(to, p->key, 1);
		q->i = p->i; q->d = p->d; q->p = p->p; free(q->s); q->s = p->s ? strdup(p->s) : NULL;
	}
}
static void set_i(obj *o, const char *k, int64_t v) { prop *p = find(o, k, 1); if (!p) return; char b[32]; p->i = v; p->d = (double)v; free(p->s); snprintf(b, sizeof b, "%lld", (long long)v); p->s = strdup(b); }
static void set_d(obj *o, const char *k, double v) { prop *p = find(o, k, 1); if (!p) return; char b[64]; p->d = v; p->i = (int64_t)v; free(p->s); snprintf(b, sizeof b, "%.15g", v); p->s = strdup(b); }
static void set_s(obj *o, const char *k, char *v) { prop *p = find(o, k, 1); if (!p) { free(v); return; } free(p->s); p->s = v; p->i = atoll(v); p->d = atof(v); }
static void set_p(obj *o, const char *k, void *v) {
	prop *p = find(o, k, 1); if (!p) return;
	obj *cur = as_obj(p->p), *val = as_obj(v);
	if (cur && val) copy_props(cur, val); else p->p = v;
}
static void set_pp(obj *o, const char *k, void *v) { prop *p = find(o, k, 1); if (p) p->p = v; }
static int64_t get_i(obj *o, const char *k) { prop *p = find(o, k, 0); return p ? p->i : 0; }
static double get_d(obj *o, const char *k) { prop *p = find(o, k, 0); return p ? p->d : 0; }
static const char *get_s(obj *o, const char *k) { prop *p = find(o, k, 0); return p && p->s ? p->s : ""; }
static void *get_p(obj *o, const char *k, const char *cls) {
	prop *p = find(o, k, cls != NULL);
	if (!p) return NULL;
	if (!p->p && cls) p->p = obj_new(cls);
	return p->p;
}
static void key_add_i(char *k, int64_t v) { size_t n = strlen(k); snprintf(k + n, 512 - n, ":%lld", (long long)v); }
static void key_add_s(char *k, const uint16_t *w) { char *s = u8(w); size_t n = strlen(k); snprintf(k + n, 512 - n, ":%s", s); free(s); }
static obj *target(void *a0) { obj *o = as_obj(a0); return o ? o : core; }

/* The codes that Utilities.GetCode makes of an operation's name: four characters packed, or each
   character folded in for other names. */
static int32_t code(const char *n) {
	uint32_t h = 0;
	if (strlen(n) == 4) return (int32_t)(((uint32_t)n[0] << 24) | ((uint32_t)n[1] << 16) | ((uint32_t)n[2] << 8) | (uint32_t)n[3]);
	while (*n) h = h * 31 + (unsigned char)*n++;
	return (int32_t)h;
}
static void prop_key(char *k, const char *method, int index) { snprintf(k, 512, "Prop:%d:%d", code(method), index); }
static obj *atom_new(int type) { obj *a = obj_new("NAtom"); char k[512]; prop_key(k, "Method_Type", 0); set_i(a, k, type); return a; }
/* An atom is detached until it is stored in a dictionary, array or object; an attached one is copied on insert. */
static void *attach(void *a) { obj *o = as_obj(a); if (o) set_i(o, "Attached", 1); return a; }
/* A dictionary atom's items: set by name, enumerated by index (DictCount, Key, Value). */
static void dict_put(obj *a, int32_t type, const uint16_t *name, void *val) {
	char k[512], *n = u8(name);
	if (type != code("Method_Item")) { free(n); return; }
	prop_key(k, "Method_DictCount", 0); int count = (int)get_i(a, k), i;
	for (i = 0; i < count; i++) { char kk[512]; prop_key(kk, "Method_Key", i); if (!strcmp(get_s(a, kk), n)) break; }
	if (i == count) { prop_key(k, "Method_DictCount", 0); set_i(a, k, count + 1); prop_key(k, "Method_Key", i); set_s(a, k, strdup(n)); }
	prop_key(k, "Method_Value", i); set_pp(a, k, attach(val));
	free(n);
}
static void dict_set(obj *a, const char *name, obj *v) {
	char k[512]; snprintf(k, sizeof k, "Named:%d:%s", code("Method_Item"), name); set_pp(a, k, v);
	uint16_t *w = u16(name, 0, NULL); dict_put(a, code("Method_Item"), w, v); free(w);
}
static obj *dict_get(obj *a, const char *name) { char k[512]; snprintf(k, sizeof k, "Named:%d:%s", code("Method_Item"), name); return as_obj(get_p(a, k, NULL)); }
static int64_t atom_i(obj *a, const char *method) { char k[512]; prop_key(k, method, 0); return get_i(a, k); }
/* Data handed over with a length (a string's bytes, a stream's data): kept as given, handed back as a copy. */
static void data_set(obj *o, const char *k, const void *b, size_t n) { prop *p = find(o, k, 1); void *c = malloc(n + 1); if (n) memcpy(c, b, n); p->p = c; p->i = (int64_t)n; }
static int data_get(obj *o, const char *k, void **out, int32_t *len) {
	prop *p = find(o, k, 0); if (!p || !p->p) return 0;
	if (out) { *out = malloc((size_t)p->i + 1); memcpy(*out, p->p, (size_t)p->i); } if (len) *len = (int32_t)p->i; return 1;
}
/* Bytes as text: UTF-16BE after its byte order mark, else one character a byte. */
static char *bytes_text(const unsigned char *b, size_t n) {
	int wide = n >= 2 && b[0] == 0xFE && b[1] == 0xFF; size_t m = wide ? (n - 2) / 2 : n;
	uint16_t *w = malloc((m + 1) * 2);
	for (size_t i = 0; i < m; i++) w[i] = wide ? (uint16_t)(b[2 + 2 * i] << 8 | b[3 + 2 * i]) : b[i];
	w[m] = 0; char *s = u8(w); free(w); return s;
}
static void atom_set_text(obj *a, const unsigned char *b, size_t n) {
	char k[512]; prop_key(k, "Method_Text", 0); set_s(a, k, bytes_text(b, n));
	snprintf(k, sizeof k, "PropData:%d:0", code("Method_Text")); data_set(a, k, b, n);
}

/* The code's own object text, in PDF object syntax (dictionary, array, name, number, literal and hex
   string, boolean, null, reference n g R, a stream's data), read into the atoms above, so that an object
   made from text reads back its entries. Text that is not such syntax gives nothing. */
static int pdf_ws(int c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\f'; }
static int pdf_end(int c) { return !c || pdf_ws(c) || strchr("()<>[]{}/%", c); }
static int hexv(int c) { return c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : -1; }
static void pdf_skip(const char **s) { for (;;) { while (pdf_ws(**s)) (*s)++; if (**s != '%') return; while (**s && **s != '\r' && **s != '\n') (*s)++; } }
static const char *pdf_word(const char *s, const char *w) { size_t n = strlen(w); return !strncmp(s, w, n) && pdf_end(s[n]) ? s + n : NULL; }
static const char *pdf_num(const char *s, double *v, int *isint) {
	const char *p = s + (*s == '-' || *s == '+'); double x = 0, f = 1; int digits = 0;
	for (*isint = 1; *p >= '0' && *p <= '9'; p++, digits++) x = x * 10 + (*p - '0');
	if (*p == '.') for (*isint = 0, p++; *p >= '0' && *p <= '9'; p++, digits++) x += (*p - '0') * (f /= 10);
	if (!digits || !pdf_end(*p)) return NULL;
	*v = *s == '-' ? -x : x; return p;
}
static obj *pdf_obj(const char **s, int depth) {
	pdf_skip(s); const char *p = *s, *q; char k[512]; obj *a; double v, g; int isint, gint;
	if (depth > 100) return NULL;
	if (p[0] == '<' && p[1] == '<') {
		for (a = atom_new(5), *s = p + 2;;) {
			pdf_skip(s);
			if ((*s)[0] == '>' && (*s)[1] == '>') { *s += 2; return a; }
			obj *key = **s == '/' ? pdf_obj(s, depth + 1) : NULL, *val = key ? pdf_obj(s, depth + 1) : NULL;
			if (!val) return NULL;
			prop_key(k, "Method_Name", 0); dict_set(a, get_s(key, k), val);
		}
	}
	if (*p == '[') {
		int n = 0;
		for (a = atom_new(4), *s = p + 1;; n++) {
			pdf_skip(s); if (**s == ']') { (*s)++; break; }
			obj *val = pdf_obj(s, depth + 1); if (!val) return NULL;
			prop_key(k, "Method_Item", n); set_pp(a, k, attach(val));
		}
		prop_key(k, "Method_ArrayCount", 0); set_i(a, k, n); return a;
	}
	if (*p == '/' || *p == '(' || *p == '<') {
		unsigned char *b = malloc(strlen(p) + 1); size_t n = 0; int open = 1, hi = -1;
		if (*p == '/') for (p++; !pdf_end(*p); p++) {
			if (*p == '#' && hexv(p[1]) >= 0 && hexv(p[2]) >= 0) { b[n++] = (unsigned char)(hexv(p[1]) << 4 | hexv(p[2])); p += 2; } else b[n++] = (unsigned char)*p;
		}
		else if (*p == '<') for (p++;; p++) {
			if (*p == '>') { if (hi >= 0) b[n++] = (unsigned char)(hi << 4); p++; break; }
			if (pdf_ws(*p)) continue;
			if (hexv(*p) < 0) { free(b); return NULL; }
			if (hi < 0) hi = hexv(*p); else { b[n++] = (unsigned char)(hi << 4 | hexv(*p)); hi = -1; }
		}
		else for (p++;; p++) {
			if (!*p) { free(b); return NULL; }
			if (*p == ')' && !--open) { p++; break; }
			if (*p == '(') open++;
			if (*p != '\\') { b[n++] = (unsigned char)*p; continue; }
			const char *e = *++p ? strchr("nrtbf", *p) : NULL;
			if (e) b[n++] = "\n\r\t\b\f"[e - "nrtbf"];
			else if (*p >= '0' && *p <= '7') { int c = 0; for (int i = 0; i < 3 && *p >= '0' && *p <= '7'; i++, p++) c = c * 8 + (*p - '0'); b[n++] = (unsigned char)c; p--; }
			else if (*p == '\r') p += p[1] == '\n';
			else if (*p == '\n') continue;
			else if (*p) b[n++] = (unsigned char)*p;
			else p--;
		}
		if (**s == '/') { a = atom_new(3); prop_key(k, "Method_Name", 0); set_s(a, k, bytes_text(b, n)); }
		else { a = atom_new(2); atom_set_text(a, b, n); }
		free(b); *s = p; return a;
	}
	if ((q = pdf_word(p, "true")) || (q = pdf_word(p, "false"))) { a = atom_new(0); prop_key(k, "Method_BoolValue", 0); set_i(a, k, *p == 't'); *s = q; return a; }
	if ((q = pdf_word(p, "null"))) { *s = q; return atom_new(7); }
	if (!(q = pdf_num(p, &v, &isint))) return NULL;
	const char *r = q; while (pdf_ws(*r)) r++;
	if (isint && v >= 0 && (r = pdf_num(r, &g, &gint)) && gint && g >= 0) {
		while (pdf_ws(*r)) r++;
		if ((r = pdf_word(r, "R"))) {
			a = atom_new(8); prop_key(k, "Method_RefID", 0); set_i(a, k, (int64_t)v); prop_key(k, "Method_RefGen", 0); set_i(a, k, (int64_t)g); *s = r; return a;
		}
	}
	a = atom_new(1); *s = q;
	prop_key(k, "Method_DblValue", 0); set_d(a, k, v); prop_key(k, "Method_IntValue", 0); set_i(a, k, (int64_t)v);
	prop_key(k, "Method_IsInt", 0); set_i(a, k, isint); prop_key(k, "Method_IsInt64", 0); set_i(a, k, isint);
	prop_key(k, "Method_IsInt32", 0); set_i(a, k, isint && v >= INT32_MIN && v <= INT32_MAX);
	return a;
}
/* The whole text as one object; a dictionary may be followed by its stream's data (into *data). */
static obj *pdf_parse(const char *text, unsigned char **data, size_t *len) {
	const char *s = text, *e; obj *a = pdf_obj(&s, 0);
	if (data && a && atom_i(a, "Method_Type") == 5 && (pdf_skip(&s), (e = pdf_word(s, "stream")))) {
		e += *e == '\r'; e += *e == '\n';
		const char *end = NULL; for (const char *f = e; (f = strstr(f, "endstream")); f++) end = f;
		if (!end) return NULL;
		s = end + 9; end -= end > e && end[-1] == '\n'; end -= end > e && end[-1] == '\r';
		*len = (size_t)(end - e); *data = malloc(*len + 1); memcpy(*data, e, *len);
	}
	pdf_skip(&s); return a && !*s ? a : NULL;
}
/* Object text comes as UTF-16; PDF syntax is bytes, so each character is one byte (one above 255 is not PDF). */
static char *latin1(const uint16_t *w) {
	size_t n = 0; while (w && w[n]) n++;
	char *s = malloc(n + 1); for (size_t i = 0; i < n; i++) s[i] = w[i] < 256 ? (char)w[i] : '?';
	s[n] = 0; return s;
}
/* An object's kind, as the engine names it, from its dictionary's /Type: the kinds the code's wrappers
   are made for; the stream kinds (made from "<</Type/StreamObject>>" and the like) carry the stream bit. */
static int64_t type_of(obj *a) {
	static const char *kinds[] = { "Catalog", "cata", "Pages", "pags", "Page", "page", "Annot", "anno", "Outlines", "outl",
		"Font", "font", "FontDescriptor", "fnds", "ExtGState", "grst", "Filespec", "flsp",
		"StreamObject", "strm", "EmbeddedFile", "emfl", "Metadata", "meta", "3D", "3dst", NULL };
	char k[512]; prop_key(k, "Method_Name", 0); obj *t = dict_get(a, "Type");
	if (!t || atom_i(t, "Method_Type") != 3) return 0;
	for (int i = 0; kinds[i]; i += 2) if (!strcmp(get_s(t, k), kinds[i])) return (int64_t)(uint32_t)code(kinds[i + 1]) | (i >= 18 ? (int64_t)1 << 32 : 0);
	return 0;
}
/* An object made from text: its atom, kind and a stream's data; NULL when the text does not parse, or
   is a lone number, which is what a hidden-string placeholder (its key) looks like and never an object
   the code writes. */
static obj *thing_from_text(const char *text) {
	unsigned char *data = NULL; size_t len = 0; obj *a = pdf_parse(text, &data, &len), *t;
	if (!a || atom_i(a, "Method_Type") == 1) return NULL;
	t = obj_new("NThing"); set_pp(t, "Atom", attach(a)); set_i(t, "Type", type_of(a));
	if (data) { char k[512]; snprintf(k, sizeof k, "PropData:%d:0", code("Data")); data_set(t, k, data, len); set_i(t, "Type", get_i(t, "Type") | (int64_t)1 << 32); free(data); }
	return t;
}
/* A document's objects: each an NThing with its ID, type and dictionary atom, found by ID in the soup. */
static obj *doc_object(obj *d, int id, int64_t type, const char *text) {
	char k[64]; snprintf(k, sizeof k, "Obj:%d", id);
	obj *t = obj_new("NThing"); set_i(t, "ID", id); set_i(t, "Type", type); set_pp(t, "Atom", attach(text ? pdf_parse(text, NULL, NULL) : atom_new(5)));
	set_pp(d, k, t); return t;
}

/* Documents: pages are object numbers; the current page is one of them. */
static int doc_new_id(obj *d) { return d ? d->nextId++ : 0; }
/* An id handed out for something added stands for a new object of the kind its caller expects. */
static int doc_add(obj *d, const char *kind) { int id = doc_new_id(d); if (d) doc_object(d, id, (uint32_t)code(kind), NULL); return id; }
static int doc_add_page(obj *d) {
	if (!d) return 0;
	if (d->pageCount == d->pageCap) { d->pageCap = d->pageCap ? d->pageCap * 2 : 8; d->pages = realloc(d->pages, d->pageCap * sizeof(int)); }
	int id = doc_new_id(d); char text[64]; snprintf(text, sizeof text, "<</Type/Page/Parent %d 0 R>>", (int)get_i(d, "Tree"));
	doc_object(d, id, 0x70616765, text);
	d->pages[d->pageCount++] = id; d->page = id;
	return id;
}
/* A new, cleared or read document: no objects but its catalog (1) and the catalog's page tree (2, a
   Pages node whose kids are the document's pages), as saved. */
static void doc_init(obj *d) {
	for (prop *p = d->props; p; p = p->next) if (!strncmp(p->key, "Obj:", 4)) p->p = NULL;
	d->pageCount = 0; d->page = 0; d->nextId = 1;
	int root = doc_new_id(d), tree = doc_new_id(d); char text[64];
	set_i(d, "Root", root); set_i(d, "Tree", tree);
	snprintf(text, sizeof text, "<</Type/Catalog/Pages %d 0 R>>", tree); doc_object(d, root, 0x63617461, text);
	set_pp(doc_object(d, tree, 0x70616773, "<</Type/Pages>>"), "doc", d);
}
static int doc_page_number(obj *d, int id) { if (d) for (int i = 0; i < d->pageCount; i++) if (d->pages[i] == id) return i + 1; return 0; }
static char *doc_bytes(obj *d, size_t *len) {
	int n = d ? d->pageCount : 0;
	size_t cap = 512 + (size_t)n * 160; char *b = malloc(cap); size_t k = 0;
	k += snprintf(b + k, cap - k, "%%PDF-1.7\n%%StandIn-Pages: %d\n1 0 obj <</Type /Catalog /Pages 2 0 R>> endobj\n2 0 obj <</Type /Pages /Count %d /Kids [", n, n);
	for (int i = 0; i < n; i++) k += snprintf(b + k, cap - k, "%d 0 R ", i + 3);
	k += snprintf(b + k, cap - k, "]>> endobj\n");
	for (int i = 0; i < n; i++) k += snprintf(b + k, cap - k, "%d 0 obj <</Type /Page /Parent 2 0 R /MediaBox [0 0 612 792]>> endobj\n", i + 3);
	k += snprintf(b + k, cap - k, "trailer <</Root 1 0 R /Size %d>>\n%%%%EOF\n", n + 3);
	*len = k; return b;
}
static const char *doc_take(obj *d, const char *data, size_t len) {
	const char *tag = "%StandIn-Pages: ";
	size_t tl = strlen(tag);
	for (size_t i = 0; i + tl < len && i < 64; i++)
		if (!memcmp(data + i, tag, tl)) {
			int n = atoi(data + i + tl);
			doc_init(d);
			for (int j = 0; j < n; j++) doc_add_page(d);
			if (n) d->page = d->pages[0];
			return NULL;
		}
	return "The stand-in for the native engine reads back only documents that it saved itself.";
}

EXPORT int32_t NAtom_AllocRotateRange(void* a0, int32_t a1, int32_t a2, int32_t a3);
EXPORT int32_t NAtom_Compare(void* a0, void* a1, int32_t a2);
EXPORT void NAtom_Delete(void* a0);
EXPORT void NAtom_EnumIndexedString(void* a0, void* a1, int32_t a2, void* a3);
EXPORT void NAtom_EnumMappedDouble(void* a0, void* a1, int32_t a2, double a3, void* a4);
EXPORT void NAtom_EnumMappedInt32(void* a0, void* a1, int32_t a2, int32_t a3, void* a4);
EXPORT void NAtom_EnumMappedString(void* a0, void* a1, int32_t a2, void* a3);
EXPORT void NAtom_FindArrayOpAtoms(void* a0, int32_t a1, int32_t a2, void* a3, void* a4, const uint16_t* a5);
EXPORT void NAtom_FindListOpAtoms(void* a0, int32_t a1, void* a2, void* a3, const uint16_t* a4);
EXPORT void NAtom_FreeData(void* a0, void* a1);
EXPORT void NAtom_GetArrFromIndexedDouble(void* a0, void* a1, int32_t a2, double a3, void* a4);
EXPORT void NAtom_GetArrFromIndexedInt32(void* a0, void* a1, int32_t a2, int32_t a3, void* a4);
EXPORT void NAtom_GetArrayData(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void** a5, int32_t* a6, int32_t* a7);
EXPORT int32_t NAtom_GetDouble(void* a0, void* a1, int32_t a2, double* a3);
EXPORT int32_t NAtom_GetIndexOfItem(void* a0, int32_t a1, int32_t a2, int32_t a3, void* a4);
EXPORT int32_t NAtom_GetIndexedItemDouble(void* a0, void* a1, int32_t a2, int32_t a3, double* a4);
EXPORT int32_t NAtom_GetIndexedItemInt32(void* a0, void* a1, int32_t a2, int32_t a3, int32_t* a4);
EXPORT uint16_t* NAtom_GetIndexedItemString(void* a0, void* a1, int32_t a2, int32_t a3);
EXPORT int32_t NAtom_GetInt32(void* a0, void* a1, int32_t a2, int32_t* a3);
EXPORT void NAtom_GetListData(void* a0, int32_t a1, void* a2, void* a3, int32_t a4, int32_t a5, void** a6, int32_t* a7, int32_t* a8);
EXPORT int32_t NAtom_GetMappedItemDouble(void* a0, void* a1, int32_t a2, const uint16_t* a3, double* a4);
EXPORT int32_t NAtom_GetMappedItemInt32(void* a0, void* a1, int32_t a2, const uint16_t* a3, int32_t* a4);
EXPORT uint16_t* NAtom_GetMappedItemString(void* a0, void* a1, int32_t a2, const uint16_t* a3);
EXPORT uint16_t* NAtom_GetString(void* a0, void* a1, int32_t a2);
EXPORT void NAtom_InsertRange(void* a0, int32_t a1, void* a2, int32_t a3, int32_t a4);
EXPORT void* NAtom_NewArrayFromLayers(void* a0, void* a1, int32_t a2, void* a3, void** a4);
EXPORT void* NAtom_NewArrayFromStream(void* a0, void* a1, int32_t a2, void* a3);
EXPORT void* NAtom_NewFromString(void* a0, const uint16_t* a1);
EXPORT void* NAtom_NewFromType(void* a0, int32_t a1);
EXPORT double NAtom_get_NamedDouble(void* a0, int32_t a1, const uint16_t* a2);
EXPORT int32_t NAtom_get_NamedInt32(void* a0, int32_t a1, const uint16_t* a2);
EXPORT void* NAtom_get_NamedIntPtr(void* a0, int32_t a1, const uint16_t* a2);
EXPORT uint16_t* NAtom_get_NamedString(void* a0, int32_t a1, const uint16_t* a2);
EXPORT void NAtom_get_PropData(void* a0, int32_t a1, int32_t a2, void** a3, int32_t* a4);
EXPORT double NAtom_get_PropDouble(void* a0, int32_t a1, int32_t a2);
EXPORT int32_t NAtom_get_PropInt32(void* a0, int32_t a1, int32_t a2);
EXPORT int64_t NAtom_get_PropInt64(void* a0, int32_t a1, int32_t a2);
EXPORT void* NAtom_get_PropIntPtr(void* a0, int32_t a1, int32_t a2);
EXPORT uint16_t* NAtom_get_PropString(void* a0, int32_t a1, int32_t a2);
EXPORT void* NAtom_get_UnwrappedAtom(void* a0);
EXPORT void NAtom_set_NamedDouble(void* a0, int32_t a1, const uint16_t* a2, double a3);
EXPORT void NAtom_set_NamedInt32(void* a0, int32_t a1, const uint16_t* a2, int32_t a3);
EXPORT void NAtom_set_NamedIntPtr(void* a0, int32_t a1, const uint16_t* a2, void* a3);
EXPORT void NAtom_set_NamedString(void* a0, int32_t a1, const uint16_t* a2, const uint16_t* a3);
EXPORT void NAtom_set_PropData(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4);
EXPORT void NAtom_set_PropDouble(void* a0, int32_t a1, int32_t a2, double a3);
EXPORT void NAtom_set_PropInt32(void* a0, int32_t a1, int32_t a2, int32_t a3);
EXPORT void NAtom_set_PropInt64(void* a0, int32_t a1, int32_t a2, int64_t a3);
EXPORT void NAtom_set_PropIntPtr(void* a0, int32_t a1, int32_t a2, void* a3);
EXPORT void NAtom_set_PropString(void* a0, int32_t a1, int32_t a2, const uint16_t* a3);
EXPORT void NBrotli_Initialize(void* a0, void* a1, void* a2, void* a3, void* a4, void* a5);
EXPORT void NColorPipeMap_Delete(void* a0, void* a1);
EXPORT void* NColorPipeMap_GetColorPipe(void* a0, void* a1, const uint16_t* a2, int32_t a3, void* a4, void* a5);
EXPORT void* NColorPipeMap_New(void* a0);
EXPORT int32_t NColorPipe_ConvertColor(void* a0, void* a1, void* a2, int32_t a3, void* a4, int32_t a5);
EXPORT int32_t NColor_Compare(void* a0, void* a1, int32_t a2);
EXPORT void NColor_CopyColor(void* a0, void* a1);
EXPORT void NColor_Delete(void* a0);
EXPORT int32_t NColor_GetValueHash(void* a0);
EXPORT void* NColor_New(void* a0, void* a1);
EXPORT int32_t NColor_get_Alpha(void* a0);
EXPORT double NColor_get_AlphaD(void* a0);
EXPORT int32_t NColor_get_Black(void* a0);
EXPORT int32_t NColor_get_Blue(void* a0);
EXPORT int32_t NColor_get_ColorSpace(void* a0);
EXPORT double NColor_get_Component(void* a0, int32_t a1);
EXPORT int32_t NColor_get_ComponentCount(void* a0);
EXPORT int32_t NColor_get_Cyan(void* a0);
EXPORT int32_t NColor_get_Gray(void* a0);
EXPORT int32_t NColor_get_Green(void* a0);
EXPORT int32_t NColor_get_Magenta(void* a0);
EXPORT uint16_t* NColor_get_Name(void* a0);
EXPORT int32_t NColor_get_Red(void* a0);
EXPORT uint16_t* NColor_get_String(void* a0);
EXPORT int32_t NColor_get_Yellow(void* a0);
EXPORT void NColor_put_Alpha(void* a0, int32_t a1);
EXPORT void NColor_put_AlphaD(void* a0, double a1);
EXPORT void NColor_put_Black(void* a0, int32_t a1);
EXPORT void NColor_put_Blue(void* a0, int32_t a1);
EXPORT void NColor_put_ColorSpace(void* a0, int32_t a1);
EXPORT void NColor_put_Component(void* a0, int32_t a1, double a2);
EXPORT void NColor_put_ComponentCount(void* a0, int32_t a1);
EXPORT void NColor_put_Cyan(void* a0, int32_t a1);
EXPORT void NColor_put_Gray(void* a0, int32_t a1);
EXPORT void NColor_put_Green(void* a0, int32_t a1);
EXPORT void NColor_put_Magenta(void* a0, int32_t a1);
EXPORT void NColor_put_Name(void* a0, const uint16_t* a1);
EXPORT void NColor_put_Red(void* a0, int32_t a1);
EXPORT void NColor_put_String(void* a0, const uint16_t* a1);
EXPORT void NColor_put_Yellow(void* a0, int32_t a1);
EXPORT void NDRect_GetSides(void* a0, double* a1, double* a2, double* a3, double* a4);
EXPORT void NDRect_Inset(void* a0, double a1, double a2);
EXPORT void NDRect_Magnify(void* a0, double a1, double a2);
EXPORT void NDRect_Move(void* a0, double a1, double a2);
EXPORT void NDRect_Position(void* a0, double a1, double a2);
EXPORT void NDRect_Resize(void* a0, double a1, double a2);
EXPORT void NDRect_SetSides(void* a0, double a1, double a2, double a3, double a4);
EXPORT double NDRect_get_Bottom(void* a0);
EXPORT double NDRect_get_Height(void* a0);
EXPORT double NDRect_get_Left(void* a0);
EXPORT double NDRect_get_Right(void* a0);
EXPORT uint16_t* NDRect_get_String(void* a0);
EXPORT double NDRect_get_Top(void* a0);
EXPORT double NDRect_get_Width(void* a0);
EXPORT void NDRect_put_Bottom(void* a0, double a1);
EXPORT void NDRect_put_Height(void* a0, double a1);
EXPORT void NDRect_put_Left(void* a0, double a1);
EXPORT void NDRect_put_Right(void* a0, double a1);
EXPORT void NDRect_put_String(void* a0, const uint16_t* a1);
EXPORT void NDRect_put_Top(void* a0, double a1);
EXPORT void NDRect_put_Width(void* a0, double a1);
EXPORT int32_t NDoc_AddArc(void* a0, double a1, double a2, double a3, double a4, double a5, double a6, int32_t a7);
EXPORT int32_t NDoc_AddBookmark(void* a0, const uint16_t* a1, int32_t a2);
EXPORT int32_t NDoc_AddColorSpaceFile(void* a0, const uint16_t* a1, void** a2);
EXPORT int32_t NDoc_AddColorSpaceSpot(void* a0, const uint16_t* a1, const uint16_t* a2);
EXPORT int32_t NDoc_AddFont(void* a0, void* a1, const uint16_t* a2, const uint16_t* a3, int32_t a4);
EXPORT int32_t NDoc_AddGrid(void* a0);
EXPORT int32_t NDoc_AddHtml(void* a0, const uint16_t* a1, int32_t a2, int32_t a3);
EXPORT int32_t NDoc_AddImageCopy(void* a0, int32_t a1);
EXPORT int32_t NDoc_AddImageData(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4, void** a5);
EXPORT int32_t NDoc_AddImageDoc(void* a0, void* a1, int32_t a2, void* a3, int32_t a4, void* a5);
EXPORT void* NDoc_AddImageDocStateCreate(void* a0);
EXPORT void NDoc_AddImageDocStateDestroy(void* a0, void* a1);
EXPORT int32_t NDoc_AddImageDocStateGetMap(void* a0, void* a1, void** a2);
EXPORT int32_t NDoc_AddImageFile(void* a0, const uint16_t* a1, int32_t a2, int32_t a3, void** a4);
EXPORT int32_t NDoc_AddImageID(void* a0, int32_t a1);
EXPORT int32_t NDoc_AddImageObj(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4, void** a5);
EXPORT int32_t NDoc_AddImagePath(void* a0, const uint16_t* a1, int32_t a2, int32_t a3, void** a4);
EXPORT int32_t NDoc_AddImageToChain(void* a0, int32_t a1);
EXPORT int32_t NDoc_AddImageUrl(void* a0, const uint16_t* a1, const uint16_t* a2, int32_t a3, int32_t a4, int32_t a5, void* a6, void* a7, void* a8, void** a9);
EXPORT int32_t NDoc_AddImageUrlGecko(void* a0, double a1, double a2, void* a3, int32_t a4, int32_t a5, void* a6, void* a7, void** a8);
EXPORT int32_t NDoc_AddLine(void* a0, double a1, double a2, double a3, double a4);
EXPORT int32_t NDoc_AddObject(void* a0, const uint16_t* a1);
EXPORT int32_t NDoc_AddOval(void* a0, int32_t a1);
EXPORT int32_t NDoc_AddPage(void* a0, int32_t a1);
EXPORT int32_t NDoc_AddPattern(void* a0, void* a1, void** a2);
EXPORT int32_t NDoc_AddPie(void* a0, double a1, double a2, int32_t a3);
EXPORT int32_t NDoc_AddPolyDoubleArray(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4);
EXPORT int32_t NDoc_AddText(void* a0, const uint16_t* a1, int32_t a2);
EXPORT void NDoc_Append(void* a0, void* a1);
EXPORT void* NDoc_BitmapCallback(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void* a5);
EXPORT void NDoc_Clear(void* a0);
EXPORT void NDoc_ConvertATextToData(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4, int32_t a5, int32_t a6, int32_t a7, void** a8, int32_t* a9, void** a10);
EXPORT int32_t NDoc_ConvertStream(void* a0, int32_t a1, void* a2, int32_t a3, int32_t a4, void* a5, int32_t a6, int32_t a7, int32_t* a8);
EXPORT void NDoc_ConvertTextToData(void* a0, int32_t a1, int32_t a2, const uint16_t* a3, int32_t a4, int32_t a5, int32_t a6, int32_t a7, void** a8, int32_t* a9, void** a10);
EXPORT void* NDoc_CreatePageRender(void* a0, void** a1);
EXPORT int32_t NDoc_DecompressFlate(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4, void** a5, int32_t* a6);
EXPORT void NDoc_Delete(void* a0);
EXPORT void NDoc_DeleteItem(void* a0, int32_t a1);
EXPORT void NDoc_DeleteStreamConvert(void* a0);
EXPORT int32_t NDoc_EmbedFont(void* a0, void* a1, const uint16_t* a2, const uint16_t* a3, int32_t a4, int32_t a5, int32_t a6);
EXPORT int32_t NDoc_FillRect(void* a0, double a1, double a2);
EXPORT int32_t NDoc_FitHtml(void* a0, const uint16_t* a1, int32_t a2);
EXPORT int32_t NDoc_FitText(void* a0, const uint16_t* a1, int32_t a2);
EXPORT int32_t NDoc_Flatten(void* a0, int32_t a1);
EXPORT int32_t NDoc_FormatString(void* a0, const uint16_t* a1, int32_t a2, void* a3, const uint16_t* a4, int32_t a5, int32_t a6, int32_t a7, int32_t a8, void* a9, double a10, int32_t a11, double a12, double a13, double a14, double a15, void* a16, void* a17, void* a18, void* a19);
EXPORT int32_t NDoc_FrameRect(void* a0, double a1, double a2, int32_t a3);
EXPORT void* NDoc_GenericCallback(void* a0, void* a1);
EXPORT void* NDoc_GenericDataCallback(void* a0, void* a1, void* a2, int32_t a3, int32_t a4);
EXPORT void* NDoc_GenericStrCallback(void* a0, int32_t a1, void* a2, const uint16_t* a3, int32_t a4, const uint16_t* a5, int32_t a6);
EXPORT void NDoc_GetData(void* a0, void* a1, void* a2, int32_t a3, void** a4, int64_t* a5, void** a6);
EXPORT uint16_t* NDoc_GetInfo(void* a0, int32_t a1, const uint16_t* a2, void* a3);
EXPORT int32_t NDoc_GetPageByNumber(void* a0, int32_t a1);
EXPORT int32_t NDoc_GetPageNumberByID(void* a0, int32_t a1);
EXPORT int32_t NDoc_GetPatternID(void* a0);
EXPORT void NDoc_GetUnderlyingStreamData(void* a0, void** a1, uint64_t* a2);
EXPORT int32_t NDoc_GetUnicodeBidiClass(void* a0, uint32_t a1);
EXPORT uint16_t* NDoc_InvokeMethod(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4, void** a5);
EXPORT uint16_t* NDoc_InvokeStaticMethod(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4, void** a5);
EXPORT void NDoc_MakeConformant(void* a0, void* a1, void** a2);
EXPORT void NDoc_MakeFieldsUnique(void* a0, const uint16_t* a1);
EXPORT double NDoc_MeasureText(void* a0, void* a1, const uint16_t* a2, int32_t a3, void* a4, int32_t* a5, void* a6);
EXPORT void* NDoc_New(void* a0);
EXPORT void* NDoc_NewStreamConvert(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4);
EXPORT void NDoc_PutPatternID(void* a0, int32_t a1);
EXPORT void NDoc_ReadData(void* a0, void* a1, int64_t a2, const uint16_t* a3, int32_t a4, int32_t a5, void* a6, void** a7);
EXPORT void NDoc_ReadDataAdopt(void* a0, void** a1, int64_t a2, int64_t a3, const uint16_t* a4, int32_t a5, int32_t a6, void* a7, void** a8);
EXPORT void NDoc_ReadPath(void* a0, const uint16_t* a1, const uint16_t* a2, int32_t a3, int32_t a4, void* a5, void** a6);
EXPORT void NDoc_RemapPagesIntArray(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4);
EXPORT void NDoc_RenderFreeData(void* a0, void* a1);
EXPORT void NDoc_RenderGetBitmap(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void* a5, void** a6);
EXPORT void NDoc_RenderGetData(void* a0, const uint16_t* a1, int32_t a2, void* a3, int32_t a4, void** a5, int32_t* a6, void** a7, void** a8);
EXPORT void NDoc_RenderSave(void* a0, const uint16_t* a1, int32_t a2, void* a3, void** a4);
EXPORT int64_t NDoc_Save(void* a0, const uint16_t* a1, void* a2, void* a3, void** a4);
EXPORT void NDoc_SetHTMLEmbedCallback(void* a0, void* a1);
EXPORT void NDoc_SetHost(void* a0, void* a1);
EXPORT void NDoc_SetInfo(void* a0, int32_t a1, const uint16_t* a2, void* a3, int32_t a4);
EXPORT void NDoc_SetInfoDouble(void* a0, int32_t a1, const uint16_t* a2, double a3);
EXPORT void NDoc_SetInfoInt(void* a0, int32_t a1, const uint16_t* a2, int32_t a3);
EXPORT void NDoc_SetInfoInt64(void* a0, int32_t a1, const uint16_t* a2, int64_t a3);
EXPORT void NDoc_UpdateHtmlParams(void* a0, const uint16_t* a1, void* a2, void* a3, int32_t a4, int32_t a5, void* a6, int32_t a7, void* a8);
EXPORT void* NDoc_get_Color(void* a0);
EXPORT int32_t NDoc_get_ColorSpace(void* a0);
EXPORT void* NDoc_get_CropBox(void* a0);
EXPORT void* NDoc_get_Encryption(void* a0);
EXPORT int32_t NDoc_get_Layer(void* a0);
EXPORT int32_t NDoc_get_LayerCount(void* a0);
EXPORT uint16_t* NDoc_get_License(void* a0);
EXPORT void* NDoc_get_MediaBox(void* a0);
EXPORT uint16_t* NDoc_get_Options(void* a0);
EXPORT int32_t NDoc_get_Outline(void* a0);
EXPORT int32_t NDoc_get_Page(void* a0);
EXPORT int32_t NDoc_get_PageCount(void* a0);
EXPORT int32_t NDoc_get_PageNumber(void* a0);
EXPORT void* NDoc_get_Pos(void* a0);
EXPORT void* NDoc_get_Rect(void* a0);
EXPORT void* NDoc_get_RenderOpts(void* a0);
EXPORT int32_t NDoc_get_Root(void* a0);
EXPORT void* NDoc_get_Soup(void* a0);
EXPORT void* NDoc_get_TextStyle(void* a0);
EXPORT int32_t NDoc_get_TopDown(void* a0);
EXPORT void* NDoc_get_Transform(void* a0);
EXPORT uint16_t* NDoc_get_Units(void* a0);
EXPORT double NDoc_get_Width(void* a0);
EXPORT void NDoc_put_Color(void* a0, void* a1);
EXPORT void NDoc_put_ColorSpace(void* a0, int32_t a1);
EXPORT void NDoc_put_CropBox(void* a0, void* a1);
EXPORT void* NDoc_put_FontStore(void* a0, void* a1, void* a2);
EXPORT void NDoc_put_Layer(void* a0, int32_t a1);
EXPORT void NDoc_put_MediaBox(void* a0, void* a1);
EXPORT void NDoc_put_Options(void* a0, const uint16_t* a1);
EXPORT void NDoc_put_Page(void* a0, int32_t a1);
EXPORT int32_t NDoc_put_PageNumber(void* a0, int32_t a1);
EXPORT void NDoc_put_Pos(void* a0, void* a1, void* a2);
EXPORT void NDoc_put_Rect(void* a0, void* a1);
EXPORT void NDoc_put_TopDown(void* a0, int32_t a1);
EXPORT void NDoc_put_Transform(void* a0, void* a1);
EXPORT void NDoc_put_Units(void* a0, const uint16_t* a1);
EXPORT void NDoc_put_Width(void* a0, double a1);
EXPORT uint16_t* NEffect_Apply(void* a0, void* a1);
EXPORT uint16_t* NEffect_ApplyParameter(void* a0, const uint16_t* a1, const uint16_t* a2);
EXPORT void NEffect_Delete(void* a0);
EXPORT uint16_t* NEffect_GetNames(void* a0);
EXPORT void* NEffect_NewFromString(void* a0, const uint16_t* a1);
EXPORT uint16_t* NEffect_get_Description(void* a0);
EXPORT uint16_t* NEffect_get_Parameters(void* a0);
EXPORT void NEncryption_Delete(void* a0);
EXPORT int32_t NEncryption_GetCryptMethod(void* a0, int32_t a1);
EXPORT void* NEncryption_New(void* a0);
EXPORT void NEncryption_SetCryptMethods(void* a0, void* a1, int32_t a2);
EXPORT int32_t NEncryption_get_CanAssemble(void* a0);
EXPORT int32_t NEncryption_get_CanChange(void* a0);
EXPORT int32_t NEncryption_get_CanCopy(void* a0);
EXPORT int32_t NEncryption_get_CanEdit(void* a0);
EXPORT int32_t NEncryption_get_CanExtract(void* a0);
EXPORT int32_t NEncryption_get_CanFillForms(void* a0);
EXPORT int32_t NEncryption_get_CanPrint(void* a0);
EXPORT int32_t NEncryption_get_CanPrintHi(void* a0);
EXPORT int32_t NEncryption_get_EncryptMetadata(void* a0);
EXPORT uint16_t* NEncryption_get_OwnerPassword(void* a0);
EXPORT uint16_t* NEncryption_get_Password(void* a0);
EXPORT int32_t NEncryption_get_Type(void* a0);
EXPORT void NEncryption_put_CanAssemble(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanChange(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanCopy(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanEdit(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanExtract(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanFillForms(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanPrint(void* a0, int32_t a1);
EXPORT void NEncryption_put_CanPrintHi(void* a0, int32_t a1);
EXPORT void NEncryption_put_EncryptMetadata(void* a0, int32_t a1);
EXPORT void NEncryption_put_OwnerPassword(void* a0, const uint16_t* a1);
EXPORT void NEncryption_put_Password(void* a0, const uint16_t* a1);
EXPORT void NEncryption_put_Type(void* a0, int32_t a1);
EXPORT void NFontDecoder_Delete(void* a0, void* a1);
EXPORT int32_t NFontDecoder_GetEmbeddedGlyphWidths(void* a0, void* a1, void* a2, void* a3, void* a4, int32_t a5, void* a6, int32_t a7, void* a8);
EXPORT int32_t NFontDecoder_GetFontPropInt32(void* a0, void* a1, void* a2, void* a3, void* a4, int32_t a5, int32_t a6, int32_t a7, int32_t* a8);
EXPORT int32_t NFontDecoder_GetGlyph(void* a0, void* a1, void* a2, void* a3, void* a4, uint32_t a5, uint16_t* a6, void** a7, int32_t* a8, void** a9);
EXPORT int32_t NFontDecoder_GetGlyphNames(void* a0, void* a1, void* a2, void* a3, void* a4, uint32_t a5, uint32_t a6, void* a7);
EXPORT void* NFontDecoder_New(void* a0);
EXPORT int32_t NFontDecoder_ToFontChar(void* a0, void* a1, void* a2, void* a3, void* a4, const uint16_t* a5, int32_t a6, void** a7, int32_t* a8);
EXPORT void* NFontStore_AddFont(void* a0, void* a1, void* a2, void* a3, void* a4, const uint16_t* a5);
EXPORT int32_t NFontStore_AddFonts(void* a0, void* a1, void* a2);
EXPORT void NFontStore_Delete(void* a0, void* a1);
EXPORT int32_t NFontStore_GetSolelyOwnedFonts(void* a0, void* a1, void* a2, void* a3);
EXPORT void* NFontStore_New(void* a0, void* a1);
EXPORT int32_t NFontStore_set_PropInt32(void* a0, void* a1, int32_t a2, int32_t a3, void* a4);
EXPORT int32_t NFont_FindFamily(void* a0, void* a1, void* a2, void** a3, void* a4, void* a5);
EXPORT int32_t NFont_FindName(void* a0, void* a1, void* a2, void** a3, const uint16_t* a4);
EXPORT int32_t NFont_GetCount(void* a0, void* a1, int32_t* a2, int32_t* a3);
EXPORT int32_t NFont_GetFont(void* a0, void* a1, void* a2, void** a3, int32_t a4);
EXPORT XConstruct NFont_GetFontWithStyle(void* a0, void* a1, void* a2, int32_t a3, int32_t a4);
EXPORT int32_t NFont_GetOptionInt(void* a0, void* a1, int32_t a2, int32_t a3);
EXPORT uint16_t* NFont_GetOptionString(void* a0, void* a1, int32_t a2, int32_t a3);
EXPORT void* NFont_GetStandardFont(void* a0, int32_t a1);
EXPORT int32_t NFont_GetToCIDEncoding(void* a0, const uint16_t* a1, int32_t a2, void** a3);
EXPORT int32_t NFont_GetToUnicodeEncoding(void* a0, const uint16_t* a1, int32_t a2, void** a3);
EXPORT int32_t NFont_GetUnicodeKernings(void* a0, void* a1, void* a2);
EXPORT int32_t NFont_TextWidth(void* a0, void* a1, const uint16_t* a2);
EXPORT void NGdiplus_BitmapData_Delete(void* a0);
EXPORT void NGdiplus_Bitmap_Delete(void* a0);
EXPORT BitmapDataStruct NGdiplus_Bitmap_LockBits(void* a0, void* a1, int32_t a2, int32_t a3, void** a4);
EXPORT void* NGdiplus_Bitmap_New(void* a0, int32_t a1, int32_t a2, int32_t a3, void** a4);
EXPORT void NGdiplus_Bitmap_SaveFile(void* a0, const uint16_t* a1, void* a2, void* a3, void** a4);
EXPORT void NGdiplus_Bitmap_SaveStream(void* a0, void* a1, void* a2, void* a3, void* a4, void** a5);
EXPORT void NGdiplus_Bitmap_UnlockBits(void* a0, void* a1);
EXPORT void* NGdiplus_ImageCodecInfo_GetImageEncoder(void* a0, void* a1);
EXPORT int32_t NImage_ApplyOrientation(void* a0, int32_t a1);
EXPORT void NImage_Clear(void* a0);
EXPORT void NImage_Delete(void* a0);
EXPORT uint16_t* NImage_GetInfo(void* a0, const uint16_t* a1);
EXPORT void* NImage_New(void* a0);
EXPORT void NImage_SetData(void* a0, void* a1, int32_t a2, void** a3);
EXPORT void NImage_SetDataAdopt(void* a0, void** a1, int64_t a2, int64_t a3, int32_t a4, void** a5);
EXPORT void NImage_SetEPSDefaults(void* a0, int32_t a1);
EXPORT void NImage_SetFile(void* a0, const uint16_t* a1, void** a2);
EXPORT void NImage_SetMask(void* a0, void* a1, int32_t a2, void** a3);
EXPORT void NImage_SetModule(void* a0, int32_t a1);
EXPORT void* NImage_get_BoundingBox(void* a0);
EXPORT int32_t NImage_get_Frame(void* a0);
EXPORT int32_t NImage_get_FrameCount(void* a0);
EXPORT double NImage_get_FrameRate(void* a0);
EXPORT double NImage_get_HRes(void* a0);
EXPORT int32_t NImage_get_HasRealRes(void* a0);
EXPORT int32_t NImage_get_Height(void* a0);
EXPORT int32_t NImage_get_Indirect(void* a0);
EXPORT int32_t NImage_get_Orientation(void* a0);
EXPORT void* NImage_get_Selection(void* a0);
EXPORT uint16_t* NImage_get_Type(void* a0);
EXPORT double NImage_get_VRes(void* a0);
EXPORT int32_t NImage_get_Width(void* a0);
EXPORT void NImage_put_Frame(void* a0, int32_t a1);
EXPORT void NMem_Delete(void* a0, void* a1);
EXPORT void NMem_MemCpyS32(void* a0, int32_t a1, uint8_t* a2, int32_t a3);
EXPORT void* NMem_New(void* a0, int64_t a1, void** a2);
EXPORT void* NMem_Resize(void* a0, void* a1, int64_t a2, void** a3);
EXPORT void* NMem_StrLen(void* a0);
EXPORT void* NMem_U16sLen(void* a0);
EXPORT void* NMem_U32sLen(void* a0);
EXPORT uint16_t* NPDFRect_get_String(void* a0, void* a1);
EXPORT void NPDFRect_put_String(void* a0, void* a1, const uint16_t* a2);
EXPORT int32_t NPoint_Compare(void* a0, void* a1, int32_t a2);
EXPORT void NPoint_CopyPoint(void* a0, void* a1);
EXPORT void NPoint_Delete(void* a0);
EXPORT int32_t NPoint_GetValueHash(void* a0);
EXPORT void* NPoint_New(void* a0, void* a1);
EXPORT void NPoint_SetContext(void* a0, const uint16_t* a1, int32_t a2, void* a3, int32_t a4);
EXPORT uint16_t* NPoint_get_String(void* a0);
EXPORT double NPoint_get_X(void* a0);
EXPORT double NPoint_get_Y(void* a0);
EXPORT void NPoint_put_String(void* a0, const uint16_t* a1);
EXPORT void NPoint_put_X(void* a0, double a1);
EXPORT void NPoint_put_Y(void* a0, double a1);
EXPORT int32_t NRect_Compare(void* a0, void* a1, int32_t a2);
EXPORT void NRect_Delete(void* a0);
EXPORT void NRect_GetContext(void* a0, void* a1);
EXPORT int32_t NRect_GetValueHash(void* a0);
EXPORT void NRect_Inset(void* a0, double a1, double a2);
EXPORT void NRect_Intersect(void* a0, void* a1);
EXPORT void NRect_Magnify(void* a0, double a1, double a2);
EXPORT void NRect_Move(void* a0, double a1, double a2);
EXPORT void* NRect_New(void* a0, void* a1);
EXPORT void NRect_Position(void* a0, double a1, double a2);
EXPORT void NRect_Resize(void* a0, double a1, double a2);
EXPORT void NRect_ResizeAndPosition(void* a0, double a1, double a2, double a3, double a4);
EXPORT void NRect_SetContext(void* a0, const uint16_t* a1, int32_t a2, void* a3, int32_t a4, void* a5);
EXPORT void NRect_SetSides(void* a0, double a1, double a2, double a3, double a4);
EXPORT double NRect_get_Bottom(void* a0);
EXPORT double NRect_get_Height(void* a0);
EXPORT double NRect_get_Left(void* a0);
EXPORT int32_t NRect_get_Pin(void* a0);
EXPORT double NRect_get_Right(void* a0);
EXPORT uint16_t* NRect_get_String(void* a0);
EXPORT double NRect_get_Top(void* a0);
EXPORT double NRect_get_Width(void* a0);
EXPORT void NRect_put_Bottom(void* a0, double a1);
EXPORT void NRect_put_Height(void* a0, double a1);
EXPORT void NRect_put_Left(void* a0, double a1);
EXPORT void NRect_put_Pin(void* a0, int32_t a1);
EXPORT void NRect_put_Right(void* a0, double a1);
EXPORT void NRect_put_String(void* a0, const uint16_t* a1);
EXPORT void NRect_put_Top(void* a0, double a1);
EXPORT void NRect_put_Width(void* a0, double a1);
EXPORT void NRenderOpts_Delete(void* a0);
EXPORT double NRenderOpts_GetDouble(void* a0, int32_t a1);
EXPORT int32_t NRenderOpts_GetInt(void* a0, int32_t a1);
EXPORT uint16_t* NRenderOpts_GetString(void* a0, int32_t a1);
EXPORT void NRenderOpts_SetCropBox(void* a0, void* a1);
EXPORT void NRenderOpts_SetDouble(void* a0, int32_t a1, double a2);
EXPORT void NRenderOpts_SetInt(void* a0, int32_t a1, int32_t a2);
EXPORT void NRenderOpts_SetString(void* a0, int32_t a1, const uint16_t* a2);
EXPORT void NRender_Delete(void* a0);
EXPORT void* NRender_GetOptions(void* a0);
EXPORT int32_t NSettings_AddRefCoreEngine(void* a0, int32_t a1);
EXPORT int32_t NSettings_ConfigureMSHtml(void* a0, int32_t a1, void** a2);
EXPORT uint16_t* NSettings_ExpandEnvironmentString(void* a0, const uint16_t* a1);
EXPORT int32_t NSettings_FileSignatureOK(void* a0, const uint16_t* a1, void** a2);
EXPORT void NSettings_FinalizeCoreEngine(int32_t a0, void* a1);
EXPORT int32_t NSettings_GetEmbeddedFile(void* a0, const uint16_t* a1, const uint16_t* a2, void* a3, int32_t a4);
EXPORT int32_t NSettings_GetFileVersion(void* a0, const uint16_t* a1, int32_t* a2, int32_t* a3, int32_t* a4, int32_t* a5);
EXPORT int32_t NSettings_GetPrefInt(void* a0, const uint16_t* a1, void* a2);
EXPORT uint16_t* NSettings_GetPrefString(void* a0, const uint16_t* a1, void* a2);
EXPORT void* NSettings_InitializeCoreEngine(int32_t a0, void* a1, void* a2, void** a3);
EXPORT int32_t NSettings_InstallLicense(void* a0, const uint16_t* a1, int32_t a2);
EXPORT int32_t NSettings_InstallTrialLicense(void* a0, const uint16_t* a1);
EXPORT int32_t NSettings_Register(void* a0);
EXPORT int32_t NSettings_SetPrecision(void* a0, int32_t a1);
EXPORT uint16_t* NSettings_get_Key(void* a0);
EXPORT uint16_t* NSettings_get_License(void* a0);
EXPORT int32_t NSettings_get_LicenseType(void* a0);
EXPORT int32_t NSettings_get_LicenseValid(void* a0);
EXPORT uint16_t* NSettings_get_Licensee(void* a0);
EXPORT int32_t NSettings_get_LogErrors(void* a0);
EXPORT uint16_t* NSettings_get_TempDir(void* a0);
EXPORT int32_t NSettings_get_Version(void);
EXPORT void NSettings_put_License(void* a0, const uint16_t* a1);
EXPORT uint16_t* NSettings_put_LogErrors(void* a0, int32_t a1);
EXPORT int32_t NSkia_AppendConicAsQuadsToMediaPath(void* a0, void* a1, void* a2);
EXPORT int32_t NSkia_AppendSkPathToMediaPath(void* a0, void* a1, void* a2, void* a3);
EXPORT void NSkia_DeleteSkPath(void* a0, void* a1);
EXPORT void* NSkia_PathOperate(void* a0, void* a1, void* a2, int32_t a3);
EXPORT void* NSkia_SkPathFromMediaPath(void* a0, void* a1, void* a2);
EXPORT void NSoup_Delete(void* a0);
EXPORT void* NSoup_GetOfType(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4);
EXPORT int32_t NSoup_GetRevisionEOFs(void* a0, int32_t a1, void* a2, int32_t a3);
EXPORT int64_t NSoup_GetUnderlyingStreamData(void* a0, int64_t a1, int64_t a2, void* a3, uint16_t* a4);
EXPORT void* NSoup_GetXREFFromPos(void* a0, void* a1, int32_t a2, int64_t a3, void** a4, int64_t* a5, int64_t* a6, int64_t* a7, int64_t* a8, int64_t* a9, void** a10);
EXPORT int64_t NSoup_GetXREFPosFromEOF(void* a0, int64_t a1, void** a2);
EXPORT void* NSoup_New(void* a0);
EXPORT void* NSoup_NewFromThing(void* a0, void* a1);
EXPORT int32_t NSoup_Remove(void* a0, int32_t a1);
EXPORT int32_t NSoup_get_Count(void* a0);
EXPORT void* NSoup_get_Item(void* a0, int32_t a1, void* a2);
EXPORT int32_t NSoup_get_Revisions(void* a0, int64_t* a1, int64_t* a2, int64_t* a3);
EXPORT int32_t NSoup_put_Item(void* a0, int32_t a1, void* a2);
EXPORT void NTextStyle_Delete(void* a0);
EXPORT void* NTextStyle_New(void* a0);
EXPORT double NTextStyle_get_PropDouble(void* a0, int32_t a1, int32_t a2);
EXPORT int32_t NTextStyle_get_PropInt32(void* a0, int32_t a1, int32_t a2);
EXPORT uint16_t* NTextStyle_get_PropString(void* a0, int32_t a1, int32_t a2);
EXPORT void NTextStyle_set_PropDouble(void* a0, int32_t a1, int32_t a2, double a3);
EXPORT void NTextStyle_set_PropInt32(void* a0, int32_t a1, int32_t a2, int32_t a3);
EXPORT void NTextStyle_set_PropString(void* a0, int32_t a1, int32_t a2, const uint16_t* a3);
EXPORT void NThing_ClearDecompressedStreamAndDelete(void* a0, int32_t a1);
EXPORT void NThing_ClearStreamRawData(void* a0);
EXPORT void* NThing_Clone(void* a0);
EXPORT int32_t NThing_Compare(void* a0, void* a1, int32_t a2);
EXPORT int32_t NThing_CompressFlate(void* a0, int32_t a1, int32_t a2);
EXPORT int32_t NThing_CopyData(void* a0, void* a1);
EXPORT void NThing_Delete(void* a0);
EXPORT void NThing_DeleteRenderRef(void* a0, void* a1);
EXPORT uint16_t* NThing_EnumeratePageContent(void* a0, void* a1, void* a2, void* a3, int32_t a4);
EXPORT void NThing_FreeData(void* a0, void* a1);
EXPORT void NThing_GetFontInfo(void* a0, void* a1, void* a2, int32_t a3, int32_t* a4, int32_t* a5, void** a6);
EXPORT uint16_t* NThing_GetInfo(void* a0, const uint16_t* a1, void* a2);
EXPORT uint16_t* NThing_GetRenderBitmapInfo(void* a0, void* a1, int32_t* a2, int32_t* a3, int32_t* a4);
EXPORT uint16_t* NThing_GetRenderBitmapInfoDL(void* a0, void* a1, void* a2, int32_t* a3, int32_t* a4, int32_t* a5);
EXPORT uint32_t NThing_GetStreamRawData(void* a0, void* a1, void* a2);
EXPORT uint16_t* NThing_InvokeMethod(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4);
EXPORT void* NThing_NewFromString(void* a0, const uint16_t* a1);
EXPORT void* NThing_NewFromTypeCode(void* a0, int32_t a1);
EXPORT uint16_t* NThing_RenderBitmap(void* a0, const uint16_t* a1, void* a2, int32_t a3, int32_t a4, int32_t a5, int32_t a6, void* a7);
EXPORT uint16_t* NThing_RenderBitmapFromDL(void* a0, const uint16_t* a1, void* a2, void* a3, int32_t a4, int32_t a5, int32_t a6, int32_t a7, void* a8);
EXPORT uint16_t* NThing_RenderCaptureDL(void* a0, void* a1, void** a2);
EXPORT uint16_t* NThing_RenderData(void* a0, const uint16_t* a1, void* a2, int32_t* a3, void** a4, void** a5);
EXPORT uint16_t* NThing_RenderDisposeDL(void* a0);
EXPORT void* NThing_RenderInit(void* a0);
EXPORT uint16_t* NThing_RenderSave(void* a0, const uint16_t* a1, void* a2);
EXPORT void NThing_SetInfo(void* a0, const uint16_t* a1, const uint16_t* a2);
EXPORT void* NThing_Transcode(void* a0);
EXPORT int32_t NThing_get_AdbeExtLevel(void* a0, int32_t* a1, int32_t* a2);
EXPORT int32_t NThing_get_Alive(void* a0);
EXPORT int32_t NThing_get_ArtBox(void* a0, void* a1);
EXPORT void* NThing_get_Atom(void* a0);
EXPORT void* NThing_get_BaseFont(void* a0);
EXPORT int32_t NThing_get_BleedBox(void* a0, void* a1);
EXPORT int32_t NThing_get_CropBox(void* a0, void* a1);
EXPORT int32_t NThing_get_Gen(void* a0);
EXPORT int32_t NThing_get_Hash(void* a0);
EXPORT int32_t NThing_get_ID(void* a0);
EXPORT int32_t NThing_get_MediaBox(void* a0, void* a1);
EXPORT void NThing_get_PropData(void* a0, int32_t a1, int32_t a2, int32_t a3, void** a4, int32_t* a5);
EXPORT int32_t NThing_get_PropInt32(void* a0, int32_t a1, int32_t a2);
EXPORT uint16_t* NThing_get_PropString(void* a0, int32_t a1, int32_t a2, int32_t a3, void* a4, void* a5);
EXPORT int32_t NThing_get_TrimBox(void* a0, void* a1);
EXPORT int64_t NThing_get_Type(void* a0);
EXPORT void* NThing_get_UnwrappedObject(void* a0);
EXPORT double NThing_get_UserUnit(void* a0);
EXPORT int32_t NThing_get_Version(void* a0);
EXPORT int32_t NThing_get_Vertical(void* a0);
EXPORT void NThing_set_AdbeExtLevel(void* a0, int32_t a1, int32_t a2);
EXPORT void NThing_set_Atom(void* a0, void* a1);
EXPORT void NThing_set_PropData(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4);
EXPORT void NThing_set_PropInt32(void* a0, int32_t a1, int32_t a2, int32_t a3);
EXPORT void NThing_set_PropString(void* a0, int32_t a1, int32_t a2, const uint16_t* a3);
EXPORT void NThing_set_Version(void* a0, int32_t a1);
EXPORT int32_t NTransform_Compare(void* a0, void* a1, int32_t a2);
EXPORT void NTransform_Delete(void* a0);
EXPORT double NTransform_GetElement(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void* a5);
EXPORT void NTransform_GetTransform(void* a0, double* a1, double* a2, double* a3, double* a4, double* a5, double* a6);
EXPORT int32_t NTransform_GetValueHash(void* a0);
EXPORT void NTransform_Invert(void* a0);
EXPORT void NTransform_Magnify(void* a0, double a1, double a2, double a3, double a4);
EXPORT void* NTransform_New(void* a0, void* a1);
EXPORT void NTransform_Reset(void* a0);
EXPORT void NTransform_Rotate(void* a0, double a1, double a2, double a3);
EXPORT void NTransform_RotateRadians(void* a0, double a1, double a2, double a3);
EXPORT void NTransform_SetTransform(void* a0, double a1, double a2, double a3, double a4, double a5, double a6);
EXPORT void NTransform_Skew(void* a0, double a1, double a2, double a3, double a4);
EXPORT void NTransform_Translate(void* a0, double a1, double a2);
EXPORT uint16_t* NTransform_get_String(void* a0);
EXPORT void NTransform_put_String(void* a0, const uint16_t* a1);
EXPORT int32_t NValidation_GetConformityFlag(void* a0, int32_t a1, void* a2, int32_t a3);
EXPORT int32_t NValidation_GetConformityFlags(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4);
EXPORT int32_t NValidation_GetValidationFlags(void* a0, int32_t a1, void* a2, int32_t a3);

EXPORT int32_t NAtom_AllocRotateRange(void* a0, int32_t a1, int32_t a2, int32_t a3) {
	GUARD;
	return 0;
}

EXPORT int32_t NAtom_Compare(void* a0, void* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT void NAtom_Delete(void* a0) {
	GUARD;
	
}

EXPORT void NAtom_EnumIndexedString(void* a0, void* a1, int32_t a2, void* a3) {
	GUARD;
	
}

EXPORT void NAtom_EnumMappedDouble(void* a0, void* a1, int32_t a2, double a3, void* a4) {
	GUARD;
	
}

EXPORT void NAtom_EnumMappedInt32(void* a0, void* a1, int32_t a2, int32_t a3, void* a4) {
	GUARD;
	
}

EXPORT void NAtom_EnumMappedString(void* a0, void* a1, int32_t a2, void* a3) {
	GUARD;
	
}

EXPORT void NAtom_FindArrayOpAtoms(void* a0, int32_t a1, int32_t a2, void* a3, void* a4, const uint16_t* a5) {
	GUARD;
	
}

EXPORT void NAtom_FindListOpAtoms(void* a0, int32_t a1, void* a2, void* a3, const uint16_t* a4) {
	GUARD;
	
}

EXPORT void NAtom_FreeData(void* a0, void* a1) {
	GUARD;
	free(a1);
}

EXPORT void NAtom_GetArrFromIndexedDouble(void* a0, void* a1, int32_t a2, double a3, void* a4) {
	GUARD;
	
}

EXPORT void NAtom_GetArrFromIndexedInt32(void* a0, void* a1, int32_t a2, int32_t a3, void* a4) {
	GUARD;
	
}

EXPORT void NAtom_GetArrayData(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void** a5, int32_t* a6, int32_t* a7) {
	GUARD;
	
}

EXPORT int32_t NAtom_GetDouble(void* a0, void* a1, int32_t a2, double* a3) {
	GUARD;
	char k[512] = "GetDouble";
	key_add_i(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NAtom_GetIndexOfItem(void* a0, int32_t a1, int32_t a2, int32_t a3, void* a4) {
	GUARD;
	char k[512] = "IndexOfItem";
	key_add_i(k, a1);
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NAtom_GetIndexedItemDouble(void* a0, void* a1, int32_t a2, int32_t a3, double* a4) {
	GUARD;
	char k[512] = "IndexedItem";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NAtom_GetIndexedItemInt32(void* a0, void* a1, int32_t a2, int32_t a3, int32_t* a4) {
	GUARD;
	char k[512] = "IndexedItem";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NAtom_GetIndexedItemString(void* a0, void* a1, int32_t a2, int32_t a3) {
	GUARD;
	char k[512] = "IndexedItem";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NAtom_GetInt32(void* a0, void* a1, int32_t a2, int32_t* a3) {
	GUARD;
	char k[512] = "GetInt32";
	key_add_i(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NAtom_GetListData(void* a0, int32_t a1, void* a2, void* a3, int32_t a4, int32_t a5, void** a6, int32_t* a7, int32_t* a8) {
	GUARD;
	
}

EXPORT int32_t NAtom_GetMappedItemDouble(void* a0, void* a1, int32_t a2, const uint16_t* a3, double* a4) {
	GUARD;
	char k[512] = "MappedItem";
	key_add_i(k, a2);
	key_add_s(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NAtom_GetMappedItemInt32(void* a0, void* a1, int32_t a2, const uint16_t* a3, int32_t* a4) {
	GUARD;
	char k[512] = "MappedItem";
	key_add_i(k, a2);
	key_add_s(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NAtom_GetMappedItemString(void* a0, void* a1, int32_t a2, const uint16_t* a3) {
	GUARD;
	char k[512] = "MappedItem";
	key_add_i(k, a2);
	key_add_s(k, a3);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT uint16_t* NAtom_GetString(void* a0, void* a1, int32_t a2) {
	GUARD;
	char k[512] = "GetString";
	key_add_i(k, a2);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void NAtom_InsertRange(void* a0, int32_t a1, void* a2, int32_t a3, int32_t a4) {
	GUARD;
	
}

EXPORT void* NAtom_NewArrayFromLayers(void* a0, void* a1, int32_t a2, void* a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;
	/* Content is not parsed: an empty array atom (type 4), the content of the pages the stand-in writes. */
	return atom_new(4);
}

EXPORT void* NAtom_NewArrayFromStream(void* a0, void* a1, int32_t a2, void* a3) {
	GUARD;
	return atom_new(4);
}

EXPORT void* NAtom_NewFromString(void* a0, const uint16_t* a1) {
	GUARD;
	/* Text that is not object syntax gives an empty atom, as before. */
	char *text = latin1(a1); obj *o = pdf_parse(text, NULL, NULL); free(text);
	return o ? o : obj_new("NAtom");
}

EXPORT void* NAtom_NewFromType(void* a0, int32_t a1) {
	GUARD;
	return atom_new(a1);
}

EXPORT double NAtom_get_NamedDouble(void* a0, int32_t a1, const uint16_t* a2) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NAtom_get_NamedInt32(void* a0, int32_t a1, const uint16_t* a2) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NAtom_get_NamedIntPtr(void* a0, int32_t a1, const uint16_t* a2) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT uint16_t* NAtom_get_NamedString(void* a0, int32_t a1, const uint16_t* a2) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void NAtom_get_PropData(void* a0, int32_t a1, int32_t a2, void** a3, int32_t* a4) {
	GUARD;
	if (a3) *a3 = 0;
	if (a4) *a4 = 0;
	/* Read under the key set_PropData writes; a string's text set as text reads as its bytes (one a
	   character, or UTF-16BE after a byte order mark when one is above 255). */
	obj *o = as_obj(a0); char k[512]; snprintf(k, sizeof k, "PropData:%d:%d", a1, a1 == code("Method_Text") ? 0 : a2);
	if (!o || data_get(o, k, a3, a4) || a1 != code("Method_Text")) return;
	prop_key(k, "Method_Text", 0); size_t n, wide = 0; uint16_t *w = u16(get_s(o, k), 0, &n);
	for (size_t i = 0; i < n; i++) wide |= w[i] > 255;
	unsigned char *b = malloc(2 * n + 2), *q = b; if (wide) { *q++ = 0xFE; *q++ = 0xFF; }
	for (size_t i = 0; i < n; i++) { if (wide) *q++ = (unsigned char)(w[i] >> 8); *q++ = (unsigned char)w[i]; }
	free(w); if (a3) *a3 = b; else free(b); if (a4) *a4 = (int32_t)(q - b);
}

EXPORT double NAtom_get_PropDouble(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NAtom_get_PropInt32(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	obj *o = target(a0); char k[512], kc[512]; prop_key(kc, "Method_ArrayCount", 0); int n = (int)get_i(o, kc);
	if (a1 == code("Method_RemoveAt")) {
		if (a2 < 0 || a2 >= n) return 0;
		for (int i = a2; i < n - 1; i++) { char kn[512]; prop_key(kn, "Method_Item", i + 1); prop_key(k, "Method_Item", i); set_pp(o, k, get_p(o, kn, NULL)); }
		set_i(o, kc, n - 1); return 1;
	}
	if (a1 == code("Method_Detached")) return get_i(o, "Attached") == 0;
	snprintf(k, sizeof k, "Prop:%d:%d", a1, a2); return (int32_t)get_i(o, k);
}

EXPORT int64_t NAtom_get_PropInt64(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return get_i(o, k);
}

EXPORT void* NAtom_get_PropIntPtr(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512]; obj *o = target(a0);
	if (a1 == code("Method_Copy")) { obj *c = obj_new("NAtom"); copy_props(c, as_obj(a0)); set_i(c, "Attached", 0); return c; }
	snprintf(k, sizeof k, "Prop:%d:%d", a1, a2);
	return get_p(o, k, NULL);
}

EXPORT uint16_t* NAtom_get_PropString(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void* NAtom_get_UnwrappedAtom(void* a0) {
	GUARD;
	char k[512] = "UnwrappedAtom";
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT void NAtom_set_NamedDouble(void* a0, int32_t a1, const uint16_t* a2, double a3) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_d(o, k, a3); dict_put(o, a1, a2, NULL);
}

EXPORT void NAtom_set_NamedInt32(void* a0, int32_t a1, const uint16_t* a2, int32_t a3) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3); dict_put(o, a1, a2, NULL);
}

EXPORT void NAtom_set_NamedIntPtr(void* a0, int32_t a1, const uint16_t* a2, void* a3) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_pp(o, k, a3); dict_put(o, a1, a2, (void *)a3);
}

EXPORT void NAtom_set_NamedString(void* a0, int32_t a1, const uint16_t* a2, const uint16_t* a3) {
	GUARD;
	char k[512] = "Named";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_s(o, k, u8(a3)); dict_put(o, a1, a2, NULL);
}

EXPORT void NAtom_set_PropData(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4) {
	GUARD;
	/* A string's bytes are its text as well (the index only says whether styles are kept). */
	char k[512] = "PropData";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	if (a1 == code("Method_Text")) atom_set_text(o, a3, a4 > 0 ? (size_t)a4 : 0); else data_set(o, k, a3, a4 > 0 ? (size_t)a4 : 0);
}

EXPORT void NAtom_set_PropDouble(void* a0, int32_t a1, int32_t a2, double a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_d(o, k, a3);
}

EXPORT void NAtom_set_PropInt32(void* a0, int32_t a1, int32_t a2, int32_t a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3);
}

EXPORT void NAtom_set_PropInt64(void* a0, int32_t a1, int32_t a2, int64_t a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3);
}

EXPORT void NAtom_set_PropIntPtr(void* a0, int32_t a1, int32_t a2, void* a3) {
	GUARD;
	obj *o = target(a0); char k[512], kc[512]; prop_key(kc, "Method_ArrayCount", 0); int n = (int)get_i(o, kc);
	if (a1 == code("Method_Append") || a1 == code("Method_Insert")) {
		int at = a1 == code("Method_Append") || a2 > n ? n : (a2 < 0 ? 0 : a2);
		for (int i = n; i > at; i--) { char kp[512]; prop_key(kp, "Method_Item", i - 1); prop_key(k, "Method_Item", i); set_pp(o, k, get_p(o, kp, NULL)); }
		prop_key(k, "Method_Item", at); set_pp(o, k, attach(a3)); set_i(o, kc, n + 1); return;
	}
	snprintf(k, sizeof k, "Prop:%d:%d", a1, a2); set_pp(o, k, a1 == code("Method_Item") ? attach(a3) : a3);
}

EXPORT void NAtom_set_PropString(void* a0, int32_t a1, int32_t a2, const uint16_t* a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	if (a1 == code("Method_Delete")) {
		/* A dictionary entry is removed by name; the later entries move down one. */
		char *n = u8(a3), kc[512], kk[512]; strcpy(k, "Named"); key_add_i(k, code("Method_Item")); key_add_s(k, a3); set_pp(o, k, NULL);
		prop_key(kc, "Method_DictCount", 0); int count = (int)get_i(o, kc), i = 0;
		while (i < count && (prop_key(kk, "Method_Key", i), strcmp(get_s(o, kk), n))) i++;
		if (i < count) {
			for (; i < count - 1; i++) {
				prop_key(k, "Method_Key", i + 1); prop_key(kk, "Method_Key", i); set_s(o, kk, strdup(get_s(o, k)));
				prop_key(k, "Method_Value", i + 1); prop_key(kk, "Method_Value", i); set_pp(o, kk, get_p(o, k, NULL));
			}
			set_i(o, kc, count - 1);
		}
		free(n); return;
	}
	set_s(o, k, u8(a3));
	/* A string's text set anew replaces the bytes it had. */
	if (a1 == code("Method_Text")) { snprintf(k, sizeof k, "PropData:%d:0", a1); prop *p = find(o, k, 0); if (p) p->p = NULL; }
}

EXPORT void NBrotli_Initialize(void* a0, void* a1, void* a2, void* a3, void* a4, void* a5) {
	GUARD;
	
}

EXPORT void NColorPipeMap_Delete(void* a0, void* a1) {
	GUARD;
	
}

EXPORT void* NColorPipeMap_GetColorPipe(void* a0, void* a1, const uint16_t* a2, int32_t a3, void* a4, void* a5) {
	GUARD;
	char k[512] = "ColorPipe";
	key_add_s(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT void* NColorPipeMap_New(void* a0) {
	GUARD;
	obj *o = obj_new("NColorPipeMap");
	return o;
}

EXPORT int32_t NColorPipe_ConvertColor(void* a0, void* a1, void* a2, int32_t a3, void* a4, int32_t a5) {
	GUARD;
	return 0;
}

EXPORT int32_t NColor_Compare(void* a0, void* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT void NColor_CopyColor(void* a0, void* a1) {
	GUARD;
	
}

EXPORT void NColor_Delete(void* a0) {
	GUARD;
	
}

EXPORT int32_t NColor_GetValueHash(void* a0) {
	GUARD;
	char k[512] = "ValueHash";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NColor_New(void* a0, void* a1) {
	GUARD;
	obj *o = obj_new("NColor");
	return o;
}

EXPORT int32_t NColor_get_Alpha(void* a0) {
	GUARD;
	char k[512] = "Alpha";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT double NColor_get_AlphaD(void* a0) {
	GUARD;
	char k[512] = "AlphaD";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NColor_get_Black(void* a0) {
	GUARD;
	char k[512] = "Black";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NColor_get_Blue(void* a0) {
	GUARD;
	char k[512] = "Blue";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NColor_get_ColorSpace(void* a0) {
	GUARD;
	char k[512] = "ColorSpace";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT double NColor_get_Component(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Component";
	key_add_i(k, a1);
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NColor_get_ComponentCount(void* a0) {
	GUARD;
	char k[512] = "ComponentCount";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NColor_get_Cyan(void* a0) {
	GUARD;
	char k[512] = "Cyan";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NColor_get_Gray(void* a0) {
	GUARD;
	char k[512] = "Gray";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NColor_get_Green(void* a0) {
	GUARD;
	char k[512] = "Green";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NColor_get_Magenta(void* a0) {
	GUARD;
	char k[512] = "Magenta";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NColor_get_Name(void* a0) {
	GUARD;
	char k[512] = "Name";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NColor_get_Red(void* a0) {
	GUARD;
	char k[512] = "Red";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NColor_get_String(void* a0) {
	GUARD;
	char k[512] = "String";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NColor_get_Yellow(void* a0) {
	GUARD;
	char k[512] = "Yellow";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NColor_put_Alpha(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Alpha";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_AlphaD(void* a0, double a1) {
	GUARD;
	char k[512] = "AlphaD";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NColor_put_Black(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Black";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Blue(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Blue";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_ColorSpace(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "ColorSpace";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Component(void* a0, int32_t a1, double a2) {
	GUARD;
	char k[512] = "Component";
	key_add_i(k, a1);
	obj *o = target(a0);
	set_d(o, k, a2);
}

EXPORT void NColor_put_ComponentCount(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "ComponentCount";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Cyan(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Cyan";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Gray(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Gray";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Green(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Green";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Magenta(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Magenta";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_Name(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "Name";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NColor_put_Red(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Red";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NColor_put_String(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "String";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NColor_put_Yellow(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Yellow";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NDRect_GetSides(void* a0, double* a1, double* a2, double* a3, double* a4) {
	GUARD;
	obj *o = target(a0); if (a1) *a1 = get_d(o, "Left"); if (a2) *a2 = get_d(o, "Bottom"); if (a3) *a3 = get_d(o, "Right"); if (a4) *a4 = get_d(o, "Top");
}

EXPORT void NDRect_Inset(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", get_d(o, "Left") + a1); set_d(o, "Right", get_d(o, "Right") - a1); set_d(o, "Bottom", get_d(o, "Bottom") + a2); set_d(o, "Top", get_d(o, "Top") - a2);
}

EXPORT void NDRect_Magnify(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Right", get_d(o, "Left") + (get_d(o, "Right") - get_d(o, "Left")) * a1); set_d(o, "Top", get_d(o, "Bottom") + (get_d(o, "Top") - get_d(o, "Bottom")) * a2);
}

EXPORT void NDRect_Move(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", get_d(o, "Left") + a1); set_d(o, "Right", get_d(o, "Right") + a1); set_d(o, "Bottom", get_d(o, "Bottom") + a2); set_d(o, "Top", get_d(o, "Top") + a2);
}

EXPORT void NDRect_Position(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); double w = get_d(o, "Right") - get_d(o, "Left"), h = get_d(o, "Top") - get_d(o, "Bottom"); set_d(o, "Left", a1); set_d(o, "Bottom", a2); set_d(o, "Right", a1 + w); set_d(o, "Top", a2 + h);
}

EXPORT void NDRect_Resize(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Right", get_d(o, "Left") + a1); set_d(o, "Top", get_d(o, "Bottom") + a2);
}

EXPORT void NDRect_SetSides(void* a0, double a1, double a2, double a3, double a4) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", a1); set_d(o, "Bottom", a2); set_d(o, "Right", a3); set_d(o, "Top", a4);
}

EXPORT double NDRect_get_Bottom(void* a0) {
	GUARD;
	char k[512] = "Bottom";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NDRect_get_Height(void* a0) {
	GUARD;
	obj *o = target(a0); return get_d(o, "Top") - get_d(o, "Bottom");
}

EXPORT double NDRect_get_Left(void* a0) {
	GUARD;
	char k[512] = "Left";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NDRect_get_Right(void* a0) {
	GUARD;
	char k[512] = "Right";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT uint16_t* NDRect_get_String(void* a0) {
	GUARD;
	obj *o = target(a0); char b[160]; snprintf(b, sizeof b, "%.15g %.15g %.15g %.15g", get_d(o, "Left"), get_d(o, "Bottom"), get_d(o, "Right"), get_d(o, "Top")); return (uint16_t *)bstr(b);
}

EXPORT double NDRect_get_Top(void* a0) {
	GUARD;
	char k[512] = "Top";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NDRect_get_Width(void* a0) {
	GUARD;
	obj *o = target(a0); return get_d(o, "Right") - get_d(o, "Left");
}

EXPORT void NDRect_put_Bottom(void* a0, double a1) {
	GUARD;
	char k[512] = "Bottom";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NDRect_put_Height(void* a0, double a1) {
	GUARD;
	obj *o = target(a0); set_d(o, "Top", get_d(o, "Bottom") + a1);
}

EXPORT void NDRect_put_Left(void* a0, double a1) {
	GUARD;
	char k[512] = "Left";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NDRect_put_Right(void* a0, double a1) {
	GUARD;
	char k[512] = "Right";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NDRect_put_String(void* a0, const uint16_t* a1) {
	GUARD;
	obj *o = target(a0); char *s = u8(a1); double v[4] = {0, 0, 0, 0}; int n = sscanf(s, "%lf %lf %lf %lf", v, v + 1, v + 2, v + 3); free(s); if (n == 4) { set_d(o, "Left", v[0]); set_d(o, "Bottom", v[1]); set_d(o, "Right", v[2]); set_d(o, "Top", v[3]); }
}

EXPORT void NDRect_put_Top(void* a0, double a1) {
	GUARD;
	char k[512] = "Top";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NDRect_put_Width(void* a0, double a1) {
	GUARD;
	obj *o = target(a0); set_d(o, "Right", get_d(o, "Left") + a1);
}

EXPORT int32_t NDoc_AddArc(void* a0, double a1, double a2, double a3, double a4, double a5, double a6, int32_t a7) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT int32_t NDoc_AddBookmark(void* a0, const uint16_t* a1, int32_t a2) {
	GUARD;
	return doc_add(as_obj(a0), "book");
}

EXPORT int32_t NDoc_AddColorSpaceFile(void* a0, const uint16_t* a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;
	return doc_add(as_obj(a0), "cols");
}

EXPORT int32_t NDoc_AddColorSpaceSpot(void* a0, const uint16_t* a1, const uint16_t* a2) {
	GUARD;
	return doc_add(as_obj(a0), "cols");
}

EXPORT int32_t NDoc_AddFont(void* a0, void* a1, const uint16_t* a2, const uint16_t* a3, int32_t a4) {
	GUARD;
	return doc_add(as_obj(a0), "font");
}

EXPORT int32_t NDoc_AddGrid(void* a0) {
	GUARD;
	return doc_add(as_obj(a0), "grid");
}

EXPORT int32_t NDoc_AddHtml(void* a0, const uint16_t* a1, int32_t a2, int32_t a3) {
	GUARD;
	return doc_add(as_obj(a0), "text");
}

EXPORT int32_t NDoc_AddImageCopy(void* a0, int32_t a1) {
	GUARD;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImageData(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4, void** a5) {
	GUARD;
	if (a5) *a5 = 0;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImageDoc(void* a0, void* a1, int32_t a2, void* a3, int32_t a4, void* a5) {
	GUARD;
	return doc_add(as_obj(a0), "imag");
}

EXPORT void* NDoc_AddImageDocStateCreate(void* a0) {
	GUARD;
	obj *o = obj_new("NDoc");
	return o;
}

EXPORT void NDoc_AddImageDocStateDestroy(void* a0, void* a1) {
	GUARD;
	
}

EXPORT int32_t NDoc_AddImageDocStateGetMap(void* a0, void* a1, void** a2) {
	GUARD;
	/* The stand-in maps no objects between documents. */
	return 0;
}

EXPORT int32_t NDoc_AddImageFile(void* a0, const uint16_t* a1, int32_t a2, int32_t a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImageID(void* a0, int32_t a1) {
	GUARD;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImageObj(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4, void** a5) {
	GUARD;
	if (a5) *a5 = 0;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImagePath(void* a0, const uint16_t* a1, int32_t a2, int32_t a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImageToChain(void* a0, int32_t a1) {
	GUARD;
	return doc_add(as_obj(a0), "imag");
}

EXPORT int32_t NDoc_AddImageUrl(void* a0, const uint16_t* a1, const uint16_t* a2, int32_t a3, int32_t a4, int32_t a5, void* a6, void* a7, void* a8, void** a9) {
	/* The engine hands the page to the code's own renderer step (the operation callback, given no
	   render function of its own and the place for a message) and then, rendering nothing, adds no
	   image: no id, and the step's message or its own. The lock is not held while the step runs, as
	   the step calls back in from other threads. */
	uint16_t *message = NULL;
	if (a9) *a9 = NULL;
	if (a8) ((void (*)(void *, void *))a8)(NULL, &message);
	GUARD;
	char *m = message ? u8(message) : NULL;
	if (a9) *a9 = bstr(m && *m ? m : "The HTML engine cannot render here: it is a host program that is not present.");
	free(m); return 0;
}

EXPORT int32_t NDoc_AddImageUrlGecko(void* a0, double a1, double a2, void* a3, int32_t a4, int32_t a5, void* a6, void* a7, void** a8) {
	GUARD;
	/* An engine that cannot render: no id, an error. */
	if (a8) *a8 = bstr("The Gecko engine cannot render here: it is a host program that is not present.");
	return 0;
}

EXPORT int32_t NDoc_AddLine(void* a0, double a1, double a2, double a3, double a4) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT int32_t NDoc_AddObject(void* a0, const uint16_t* a1) {
	GUARD;
	/* An object made from the text, added under the next number; text that does not parse adds nothing. */
	obj *d = as_obj(a0); char *text = latin1(a1); obj *t = d ? thing_from_text(text) : NULL; free(text);
	if (!t) return 0;
	int id = doc_new_id(d); char k[64]; snprintf(k, sizeof k, "Obj:%d", id); set_i(t, "ID", id); set_pp(d, k, t); return id;
}

EXPORT int32_t NDoc_AddOval(void* a0, int32_t a1) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT int32_t NDoc_AddPage(void* a0, int32_t a1) {
	GUARD;
	return doc_add_page(as_obj(a0));
}

EXPORT int32_t NDoc_AddPattern(void* a0, void* a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;
	return doc_add(as_obj(a0), "tipa");
}

EXPORT int32_t NDoc_AddPie(void* a0, double a1, double a2, int32_t a3) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT int32_t NDoc_AddPolyDoubleArray(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT int32_t NDoc_AddText(void* a0, const uint16_t* a1, int32_t a2) {
	GUARD;
	return doc_add(as_obj(a0), "text");
}

EXPORT void NDoc_Append(void* a0, void* a1) {
	GUARD;
	obj *d = as_obj(a0), *s = as_obj(a1); if (!d || !s) return; int n = s->pageCount; for (int i = 0; i < n; i++) doc_add_page(d);
}

EXPORT void* NDoc_BitmapCallback(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void* a5) {
	GUARD;
	return NULL;
}

EXPORT void NDoc_Clear(void* a0) {
	GUARD;
	obj *d = as_obj(a0); if (d) doc_init(d);
}

EXPORT void NDoc_ConvertATextToData(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4, int32_t a5, int32_t a6, int32_t a7, void** a8, int32_t* a9, void** a10) {
	GUARD;
	if (a8) *a8 = 0;
	if (a9) *a9 = 0;
	if (a10) *a10 = 0;

}

EXPORT int32_t NDoc_ConvertStream(void* a0, int32_t a1, void* a2, int32_t a3, int32_t a4, void* a5, int32_t a6, int32_t a7, int32_t* a8) {
	GUARD;
	if (a8) *a8 = 0;
	return 0;
}

EXPORT void NDoc_ConvertTextToData(void* a0, int32_t a1, int32_t a2, const uint16_t* a3, int32_t a4, int32_t a5, int32_t a6, int32_t a7, void** a8, int32_t* a9, void** a10) {
	GUARD;
	if (a8) *a8 = 0;
	if (a9) *a9 = 0;
	if (a10) *a10 = 0;

}

EXPORT void* NDoc_CreatePageRender(void* a0, void** a1) {
	GUARD;
	if (a1) *a1 = 0;
	obj *o = obj_new("NDoc");
	return o;
}

EXPORT int32_t NDoc_DecompressFlate(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4, void** a5, int32_t* a6) {
	GUARD;
	if (a5) *a5 = 0;
	if (a6) *a6 = 0;
	return 0;
}

EXPORT void NDoc_Delete(void* a0) {
	GUARD;
	
}

EXPORT void NDoc_DeleteItem(void* a0, int32_t a1) {
	GUARD;
	obj *d = as_obj(a0); int n = doc_page_number(d, a1); if (!n) return; memmove(d->pages + n - 1, d->pages + n, (d->pageCount - n) * sizeof(int)); d->pageCount--; if (d->page == a1) d->page = d->pageCount ? d->pages[n - 1 < d->pageCount ? n - 1 : d->pageCount - 1] : 0;
}

EXPORT void NDoc_DeleteStreamConvert(void* a0) {
	GUARD;
	
}

EXPORT int32_t NDoc_EmbedFont(void* a0, void* a1, const uint16_t* a2, const uint16_t* a3, int32_t a4, int32_t a5, int32_t a6) {
	GUARD;
	return doc_add(as_obj(a0), "font");
}

EXPORT int32_t NDoc_FillRect(void* a0, double a1, double a2) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT int32_t NDoc_FitHtml(void* a0, const uint16_t* a1, int32_t a2) {
	GUARD;
	return doc_add(as_obj(a0), "text");
}

EXPORT int32_t NDoc_FitText(void* a0, const uint16_t* a1, int32_t a2) {
	GUARD;
	return doc_add(as_obj(a0), "text");
}

EXPORT int32_t NDoc_Flatten(void* a0, int32_t a1) {
	GUARD;
	return 0;
}

EXPORT int32_t NDoc_FormatString(void* a0, const uint16_t* a1, int32_t a2, void* a3, const uint16_t* a4, int32_t a5, int32_t a6, int32_t a7, int32_t a8, void* a9, double a10, int32_t a11, double a12, double a13, double a14, double a15, void* a16, void* a17, void* a18, void* a19) {
	GUARD;
	return 0;
}

EXPORT int32_t NDoc_FrameRect(void* a0, double a1, double a2, int32_t a3) {
	GUARD;
	return doc_add(as_obj(a0), "line");
}

EXPORT void* NDoc_GenericCallback(void* a0, void* a1) {
	GUARD;
	return NULL;
}

EXPORT void* NDoc_GenericDataCallback(void* a0, void* a1, void* a2, int32_t a3, int32_t a4) {
	GUARD;
	return NULL;
}

EXPORT void* NDoc_GenericStrCallback(void* a0, int32_t a1, void* a2, const uint16_t* a3, int32_t a4, const uint16_t* a5, int32_t a6) {
	GUARD;
	return NULL;
}

EXPORT void NDoc_GetData(void* a0, void* a1, void* a2, int32_t a3, void** a4, int64_t* a5, void** a6) {
	GUARD;
	size_t len; char *b = doc_bytes(as_obj(a0), &len); if (a4) *a4 = b; else free(b); if (a5) *a5 = (int64_t)len; if (a6) *a6 = NULL;
}

EXPORT uint16_t* NDoc_GetInfo(void* a0, int32_t a1, const uint16_t* a2, void* a3) {
	GUARD;
	/* The page tree answers "PAGEn" with its n-th page. */
	obj *d = as_obj(a0); char *name = u8(a2), b[32]; int n = strncmp(name, "PAGE", 4) ? 0 : atoi(name + 4); free(name);
	if (d && a1 == get_i(d, "Tree") && n >= 1 && n <= d->pageCount) { snprintf(b, sizeof b, "%d", d->pages[n - 1]); return (uint16_t *)bstr(b); }
	char k[512] = "Info";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NDoc_GetPageByNumber(void* a0, int32_t a1) {
	GUARD;
	obj *d = as_obj(a0); return d && a1 >= 1 && a1 <= d->pageCount ? d->pages[a1 - 1] : 0;
}

EXPORT int32_t NDoc_GetPageNumberByID(void* a0, int32_t a1) {
	GUARD;
	return doc_page_number(as_obj(a0), a1);
}

EXPORT int32_t NDoc_GetPatternID(void* a0) {
	GUARD;
	char k[512] = "PatternID";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NDoc_GetUnderlyingStreamData(void* a0, void** a1, uint64_t* a2) {
	GUARD;
	if (a1) *a1 = 0;
	if (a2) *a2 = 0;

}

EXPORT int32_t NDoc_GetUnicodeBidiClass(void* a0, uint32_t a1) {
	GUARD;
	char k[512] = "UnicodeBidiClass";
	key_add_i(k, a1);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NDoc_InvokeMethod(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4, void** a5) {
	GUARD;
	if (a5) *a5 = 0;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NDoc_InvokeStaticMethod(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4, void** a5) {
	GUARD;
	if (a5) *a5 = 0;
	return (uint16_t *)bstr("");
}

EXPORT void NDoc_MakeConformant(void* a0, void* a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;

}

EXPORT void NDoc_MakeFieldsUnique(void* a0, const uint16_t* a1) {
	GUARD;
	
}

EXPORT double NDoc_MeasureText(void* a0, void* a1, const uint16_t* a2, int32_t a3, void* a4, int32_t* a5, void* a6) {
	GUARD;
	return 0;
}

EXPORT void* NDoc_New(void* a0) {
	GUARD;
	obj *d = obj_new("NDoc"); doc_init(d); return d;
}

EXPORT void* NDoc_NewStreamConvert(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4) {
	GUARD;
	obj *o = obj_new("NDoc");
	return o;
}

EXPORT void NDoc_PutPatternID(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "PatternID";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NDoc_ReadData(void* a0, void* a1, int64_t a2, const uint16_t* a3, int32_t a4, int32_t a5, void* a6, void** a7) {
	GUARD;
	if (a7) *a7 = NULL;
	obj *d = as_obj(a0); const char *err = d && a1 ? doc_take(d, (const char *)a1, (size_t)a2) : NULL; if (err && a7) *a7 = bstr(err);
}

EXPORT void NDoc_ReadDataAdopt(void* a0, void** a1, int64_t a2, int64_t a3, const uint16_t* a4, int32_t a5, int32_t a6, void* a7, void** a8) {
	GUARD;
	if (a8) *a8 = NULL;
	obj *d = as_obj(a0); const char *data = a1 && *a1 ? (const char *)*a1 + a2 : NULL;
	const char *err = d && data ? doc_take(d, data, (size_t)a3) : NULL; if (err && a8) *a8 = bstr(err);
}

EXPORT void NDoc_ReadPath(void* a0, const uint16_t* a1, const uint16_t* a2, int32_t a3, int32_t a4, void* a5, void** a6) {
	GUARD;
	if (a6) *a6 = NULL;
	obj *d = as_obj(a0); char *path = u8(a1); FILE *f = fopen(path, "rb"); free(path);
	if (!f) { if (a6) *a6 = bstr("Unable to open the file."); return; }
	char buf[256]; size_t n = fread(buf, 1, sizeof buf, f); fclose(f);
	const char *err = d ? doc_take(d, buf, n) : NULL; if (err && a6) *a6 = bstr(err);
}

EXPORT void NDoc_RemapPagesIntArray(void* a0, void* a1, int32_t a2, int32_t a3, int32_t a4) {
	GUARD;
	
}

EXPORT void NDoc_RenderFreeData(void* a0, void* a1) {
	GUARD;
	free(a1);
}

EXPORT void NDoc_RenderGetBitmap(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void* a5, void** a6) {
	GUARD;
	if (a6) *a6 = 0;

}

EXPORT void NDoc_RenderGetData(void* a0, const uint16_t* a1, int32_t a2, void* a3, int32_t a4, void** a5, int32_t* a6, void** a7, void** a8) {
	GUARD;
	if (a5) *a5 = 0;
	if (a6) *a6 = 0;
	if (a7) *a7 = 0;
	if (a8) *a8 = 0;

}

EXPORT void NDoc_RenderSave(void* a0, const uint16_t* a1, int32_t a2, void* a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;

}

EXPORT int64_t NDoc_Save(void* a0, const uint16_t* a1, void* a2, void* a3, void** a4) {
	GUARD;
	if (a4) *a4 = NULL;
	size_t len; char *b = doc_bytes(as_obj(a0), &len); int64_t r = (int64_t)len;
	char *path = a1 ? u8(a1) : NULL;
	if (path && *path) { FILE *f = fopen(path, "wb"); if (!f || fwrite(b, 1, len, f) != len) { if (a4) *a4 = bstr("Unable to write the file."); r = 0; } if (f) fclose(f); }
	else if (a2 && (uintptr_t)a2 < 65536) { if (write((int)(intptr_t)a2, b, len) != (ssize_t)len) r = 0; }
	free(path); free(b); return r;
}

EXPORT void NDoc_SetHTMLEmbedCallback(void* a0, void* a1) {
	GUARD;
	char k[512] = "HTMLEmbedCallback";
	obj *o = target(a0);
	set_pp(o, k, a1);
}

EXPORT void NDoc_SetHost(void* a0, void* a1) {
	GUARD;
	char k[512] = "Host";
	obj *o = target(a0);
	set_pp(o, k, a1);
}

EXPORT void NDoc_SetInfo(void* a0, int32_t a1, const uint16_t* a2, void* a3, int32_t a4) {
	GUARD;
	char k[512] = "Info"; key_add_i(k, a1); key_add_s(k, a2); obj *o = target(a0); set_s(o, k, u8((const uint16_t *)a3));
}

EXPORT void NDoc_SetInfoDouble(void* a0, int32_t a1, const uint16_t* a2, double a3) {
	GUARD;
	char k[512] = "Info";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_d(o, k, a3);
}

EXPORT void NDoc_SetInfoInt(void* a0, int32_t a1, const uint16_t* a2, int32_t a3) {
	GUARD;
	char k[512] = "Info";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3);
}

EXPORT void NDoc_SetInfoInt64(void* a0, int32_t a1, const uint16_t* a2, int64_t a3) {
	GUARD;
	char k[512] = "Info";
	key_add_i(k, a1);
	key_add_s(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3);
}

EXPORT void NDoc_UpdateHtmlParams(void* a0, const uint16_t* a1, void* a2, void* a3, int32_t a4, int32_t a5, void* a6, int32_t a7, void* a8) {
	GUARD;
	
}

EXPORT void* NDoc_get_Color(void* a0) {
	GUARD;
	char k[512] = "Color";
	obj *o = target(a0);
	return get_p(o, k, "NColor");
}

EXPORT int32_t NDoc_get_ColorSpace(void* a0) {
	GUARD;
	char k[512] = "ColorSpace";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NDoc_get_CropBox(void* a0) {
	GUARD;
	char k[512] = "CropBox";
	obj *o = target(a0);
	return get_p(o, k, "NRect");
}

EXPORT void* NDoc_get_Encryption(void* a0) {
	GUARD;
	char k[512] = "Encryption";
	obj *o = target(a0);
	return get_p(o, k, "NEncryption");
}

EXPORT int32_t NDoc_get_Layer(void* a0) {
	GUARD;
	char k[512] = "Layer";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NDoc_get_LayerCount(void* a0) {
	GUARD;
	char k[512] = "LayerCount";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NDoc_get_License(void* a0) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT void* NDoc_get_MediaBox(void* a0) {
	GUARD;
	char k[512] = "MediaBox";
	obj *o = target(a0);
	return get_p(o, k, "NRect");
}

EXPORT uint16_t* NDoc_get_Options(void* a0) {
	GUARD;
	char k[512] = "Options";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NDoc_get_Outline(void* a0) {
	GUARD;
	char k[512] = "Outline";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NDoc_get_Page(void* a0) {
	GUARD;
	obj *d = as_obj(a0); return d ? d->page : 0;
}

EXPORT int32_t NDoc_get_PageCount(void* a0) {
	GUARD;
	obj *d = as_obj(a0); return d ? d->pageCount : 0;
}

EXPORT int32_t NDoc_get_PageNumber(void* a0) {
	GUARD;
	obj *d = as_obj(a0); return doc_page_number(d, d ? d->page : 0);
}

EXPORT void* NDoc_get_Pos(void* a0) {
	GUARD;
	char k[512] = "Pos";
	obj *o = target(a0);
	return get_p(o, k, "NPoint");
}

EXPORT void* NDoc_get_Rect(void* a0) {
	GUARD;
	char k[512] = "Rect";
	obj *o = target(a0);
	return get_p(o, k, "NRect");
}

EXPORT void* NDoc_get_RenderOpts(void* a0) {
	GUARD;
	char k[512] = "RenderOpts";
	obj *o = target(a0);
	return get_p(o, k, "NRenderOpts");
}

EXPORT int32_t NDoc_get_Root(void* a0) {
	GUARD;
	char k[512] = "Root";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NDoc_get_Soup(void* a0) {
	GUARD;
	obj *d = as_obj(a0); obj *s = get_p(target(a0), "Soup", "NSoup"); if (d) set_pp(s, "doc", d); return s;
}

EXPORT void* NDoc_get_TextStyle(void* a0) {
	GUARD;
	char k[512] = "TextStyle";
	obj *o = target(a0);
	return get_p(o, k, "NTextStyle");
}

EXPORT int32_t NDoc_get_TopDown(void* a0) {
	GUARD;
	char k[512] = "TopDown";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NDoc_get_Transform(void* a0) {
	GUARD;
	char k[512] = "Transform";
	obj *o = target(a0);
	return get_p(o, k, "NTransform");
}

EXPORT uint16_t* NDoc_get_Units(void* a0) {
	GUARD;
	char k[512] = "Units";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT double NDoc_get_Width(void* a0) {
	GUARD;
	char k[512] = "Width";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT void NDoc_put_Color(void* a0, void* a1) {
	GUARD;
	char k[512] = "Color";
	obj *o = target(a0);
	set_p(o, k, a1);
}

EXPORT void NDoc_put_ColorSpace(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "ColorSpace";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NDoc_put_CropBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "CropBox";
	obj *o = target(a0);
	set_p(o, k, a1);
}

EXPORT void* NDoc_put_FontStore(void* a0, void* a1, void* a2) {
	GUARD;
	char k[512] = "FontStore";
	obj *o = target(a0);
	set_p(o, k, a2);
	return NULL;
}

EXPORT void NDoc_put_Layer(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Layer";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NDoc_put_MediaBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "MediaBox";
	obj *o = target(a0);
	set_p(o, k, a1);
}

EXPORT void NDoc_put_Options(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "Options";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NDoc_put_Page(void* a0, int32_t a1) {
	GUARD;
	obj *d = as_obj(a0); if (d && doc_page_number(d, a1)) d->page = a1;
}

EXPORT int32_t NDoc_put_PageNumber(void* a0, int32_t a1) {
	GUARD;
	obj *d = as_obj(a0); if (!d || a1 < 1 || a1 > d->pageCount) return 0; d->page = d->pages[a1 - 1]; return d->page;
}

EXPORT void NDoc_put_Pos(void* a0, void* a1, void* a2) {
	GUARD;
	/* The position is the point (a1), read back by get_Pos; a2 is the rect it is given with. */
	char k[512] = "Pos";
	obj *o = target(a0);
	set_p(o, k, a1);
}

EXPORT void NDoc_put_Rect(void* a0, void* a1) {
	GUARD;
	char k[512] = "Rect";
	obj *o = target(a0);
	set_p(o, k, a1);
}

EXPORT void NDoc_put_TopDown(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "TopDown";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NDoc_put_Transform(void* a0, void* a1) {
	GUARD;
	char k[512] = "Transform";
	obj *o = target(a0);
	set_p(o, k, a1);
}

EXPORT void NDoc_put_Units(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "Units";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NDoc_put_Width(void* a0, double a1) {
	GUARD;
	char k[512] = "Width";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT uint16_t* NEffect_Apply(void* a0, void* a1) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NEffect_ApplyParameter(void* a0, const uint16_t* a1, const uint16_t* a2) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT void NEffect_Delete(void* a0) {
	GUARD;
	
}

EXPORT uint16_t* NEffect_GetNames(void* a0) {
	GUARD;
	char k[512] = "Names";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void* NEffect_NewFromString(void* a0, const uint16_t* a1) {
	GUARD;
	obj *o = obj_new("NEffect");
	return o;
}

EXPORT uint16_t* NEffect_get_Description(void* a0) {
	GUARD;
	char k[512] = "Description";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT uint16_t* NEffect_get_Parameters(void* a0) {
	GUARD;
	char k[512] = "Parameters";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void NEncryption_Delete(void* a0) {
	GUARD;
	
}

EXPORT int32_t NEncryption_GetCryptMethod(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CryptMethod";
	key_add_i(k, a1);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NEncryption_New(void* a0) {
	GUARD;
	obj *o = obj_new("NEncryption");
	return o;
}

EXPORT void NEncryption_SetCryptMethods(void* a0, void* a1, int32_t a2) {
	GUARD;
	/* Each method is read back by its index (GetCryptMethod). */
	obj *o = target(a0);
	for (int32_t i = 0; a1 && i < a2; i++) { char k[512] = "CryptMethod"; key_add_i(k, i); set_i(o, k, ((int32_t *)a1)[i]); }
}

EXPORT int32_t NEncryption_get_CanAssemble(void* a0) {
	GUARD;
	char k[512] = "CanAssemble";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanChange(void* a0) {
	GUARD;
	char k[512] = "CanChange";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanCopy(void* a0) {
	GUARD;
	char k[512] = "CanCopy";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanEdit(void* a0) {
	GUARD;
	char k[512] = "CanEdit";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanExtract(void* a0) {
	GUARD;
	char k[512] = "CanExtract";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanFillForms(void* a0) {
	GUARD;
	char k[512] = "CanFillForms";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanPrint(void* a0) {
	GUARD;
	char k[512] = "CanPrint";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_CanPrintHi(void* a0) {
	GUARD;
	char k[512] = "CanPrintHi";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NEncryption_get_EncryptMetadata(void* a0) {
	GUARD;
	char k[512] = "EncryptMetadata";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NEncryption_get_OwnerPassword(void* a0) {
	GUARD;
	char k[512] = "OwnerPassword";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT uint16_t* NEncryption_get_Password(void* a0) {
	GUARD;
	char k[512] = "Password";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NEncryption_get_Type(void* a0) {
	GUARD;
	char k[512] = "Type";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NEncryption_put_CanAssemble(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanAssemble";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanChange(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanChange";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanCopy(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanCopy";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanEdit(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanEdit";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanExtract(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanExtract";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanFillForms(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanFillForms";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanPrint(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanPrint";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_CanPrintHi(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "CanPrintHi";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_EncryptMetadata(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "EncryptMetadata";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NEncryption_put_OwnerPassword(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "OwnerPassword";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NEncryption_put_Password(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "Password";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NEncryption_put_Type(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Type";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NFontDecoder_Delete(void* a0, void* a1) {
	GUARD;
	
}

EXPORT int32_t NFontDecoder_GetEmbeddedGlyphWidths(void* a0, void* a1, void* a2, void* a3, void* a4, int32_t a5, void* a6, int32_t a7, void* a8) {
	GUARD;
	char k[512] = "EmbeddedGlyphWidths";
	key_add_i(k, a5);
	key_add_i(k, a7);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFontDecoder_GetFontPropInt32(void* a0, void* a1, void* a2, void* a3, void* a4, int32_t a5, int32_t a6, int32_t a7, int32_t* a8) {
	GUARD;
	if (a8) *a8 = 0;
	char k[512] = "FontProp";
	key_add_i(k, a5);
	key_add_i(k, a6);
	key_add_i(k, a7);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFontDecoder_GetGlyph(void* a0, void* a1, void* a2, void* a3, void* a4, uint32_t a5, uint16_t* a6, void** a7, int32_t* a8, void** a9) {
	GUARD;
	if (a6) *a6 = 0;
	if (a7) *a7 = 0;
	if (a8) *a8 = 0;
	if (a9) *a9 = 0;
	char k[512] = "Glyph";
	key_add_i(k, a5);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFontDecoder_GetGlyphNames(void* a0, void* a1, void* a2, void* a3, void* a4, uint32_t a5, uint32_t a6, void* a7) {
	GUARD;
	char k[512] = "GlyphNames";
	key_add_i(k, a5);
	key_add_i(k, a6);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NFontDecoder_New(void* a0) {
	GUARD;
	obj *o = obj_new("NFontDecoder");
	return o;
}

EXPORT int32_t NFontDecoder_ToFontChar(void* a0, void* a1, void* a2, void* a3, void* a4, const uint16_t* a5, int32_t a6, void** a7, int32_t* a8) {
	GUARD;
	if (a7) *a7 = 0;
	if (a8) *a8 = 0;
	return 0;
}

EXPORT void* NFontStore_AddFont(void* a0, void* a1, void* a2, void* a3, void* a4, const uint16_t* a5) {
	GUARD;
	return NULL;
}

EXPORT int32_t NFontStore_AddFonts(void* a0, void* a1, void* a2) {
	GUARD;
	return 0;
}

EXPORT void NFontStore_Delete(void* a0, void* a1) {
	GUARD;
	
}

EXPORT int32_t NFontStore_GetSolelyOwnedFonts(void* a0, void* a1, void* a2, void* a3) {
	GUARD;
	char k[512] = "SolelyOwnedFonts";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NFontStore_New(void* a0, void* a1) {
	GUARD;
	obj *o = obj_new("NFontStore");
	return o;
}

EXPORT int32_t NFontStore_set_PropInt32(void* a0, void* a1, int32_t a2, int32_t a3, void* a4) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	set_pp(o, k, a4);
	return 0;
}

EXPORT int32_t NFont_FindFamily(void* a0, void* a1, void* a2, void** a3, void* a4, void* a5) {
	GUARD;
	return 0;
}

EXPORT int32_t NFont_FindName(void* a0, void* a1, void* a2, void** a3, const uint16_t* a4) {
	GUARD;
	return 0;
}

EXPORT int32_t NFont_GetCount(void* a0, void* a1, int32_t* a2, int32_t* a3) {
	GUARD;
	char k[512] = "Count";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFont_GetFont(void* a0, void* a1, void* a2, void** a3, int32_t a4) {
	GUARD;
	char k[512] = "Font";
	key_add_i(k, a4);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT XConstruct NFont_GetFontWithStyle(void* a0, void* a1, void* a2, int32_t a3, int32_t a4) {
	GUARD;
	XConstruct r; memset(&r, 0, sizeof r); return r;
}

EXPORT int32_t NFont_GetOptionInt(void* a0, void* a1, int32_t a2, int32_t a3) {
	GUARD;
	char k[512] = "Option";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NFont_GetOptionString(void* a0, void* a1, int32_t a2, int32_t a3) {
	GUARD;
	char k[512] = "Option";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void* NFont_GetStandardFont(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "StandardFont";
	key_add_i(k, a1);
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT int32_t NFont_GetToCIDEncoding(void* a0, const uint16_t* a1, int32_t a2, void** a3) {
	GUARD;
	char k[512] = "ToCIDEncoding";
	key_add_s(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFont_GetToUnicodeEncoding(void* a0, const uint16_t* a1, int32_t a2, void** a3) {
	GUARD;
	char k[512] = "ToUnicodeEncoding";
	key_add_s(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFont_GetUnicodeKernings(void* a0, void* a1, void* a2) {
	GUARD;
	char k[512] = "UnicodeKernings";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NFont_TextWidth(void* a0, void* a1, const uint16_t* a2) {
	GUARD;
	return 0;
}

EXPORT void NGdiplus_BitmapData_Delete(void* a0) {
	GUARD;
	
}

EXPORT void NGdiplus_Bitmap_Delete(void* a0) {
	GUARD;
	
}

EXPORT BitmapDataStruct NGdiplus_Bitmap_LockBits(void* a0, void* a1, int32_t a2, int32_t a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;
	BitmapDataStruct r; memset(&r, 0, sizeof r); return r;
}

EXPORT void* NGdiplus_Bitmap_New(void* a0, int32_t a1, int32_t a2, int32_t a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;
	obj *o = obj_new("NGdiplus");
	return o;
}

EXPORT void NGdiplus_Bitmap_SaveFile(void* a0, const uint16_t* a1, void* a2, void* a3, void** a4) {
	GUARD;
	if (a4) *a4 = 0;

}

EXPORT void NGdiplus_Bitmap_SaveStream(void* a0, void* a1, void* a2, void* a3, void* a4, void** a5) {
	GUARD;
	if (a5) *a5 = 0;

}

EXPORT void NGdiplus_Bitmap_UnlockBits(void* a0, void* a1) {
	GUARD;
	
}

EXPORT void* NGdiplus_ImageCodecInfo_GetImageEncoder(void* a0, void* a1) {
	GUARD;
	return NULL;
}

EXPORT int32_t NImage_ApplyOrientation(void* a0, int32_t a1) {
	GUARD;
	return 0;
}

EXPORT void NImage_Clear(void* a0) {
	GUARD;
	
}

EXPORT void NImage_Delete(void* a0) {
	GUARD;
	
}

EXPORT uint16_t* NImage_GetInfo(void* a0, const uint16_t* a1) {
	GUARD;
	char k[512] = "Info";
	key_add_s(k, a1);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void* NImage_New(void* a0) {
	GUARD;
	obj *o = obj_new("NImage");
	return o;
}

EXPORT void NImage_SetData(void* a0, void* a1, int32_t a2, void** a3) {
	GUARD;
	if (a3) *a3 = 0;
	char k[512] = "Data";
	obj *o = target(a0);
	set_i(o, k, a2);
}

EXPORT void NImage_SetDataAdopt(void* a0, void** a1, int64_t a2, int64_t a3, int32_t a4, void** a5) {
	GUARD;
	if (a5) *a5 = 0;
	char k[512] = "DataAdopt";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	set_i(o, k, a4);
}

EXPORT void NImage_SetEPSDefaults(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "EPSDefaults";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NImage_SetFile(void* a0, const uint16_t* a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;
	char k[512] = "File";
	obj *o = target(a0);
	set_s(o, k, u8(a1));
}

EXPORT void NImage_SetMask(void* a0, void* a1, int32_t a2, void** a3) {
	GUARD;
	if (a3) *a3 = 0;
	char k[512] = "Mask";
	obj *o = target(a0);
	set_i(o, k, a2);
}

EXPORT void NImage_SetModule(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Module";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void* NImage_get_BoundingBox(void* a0) {
	GUARD;
	char k[512] = "BoundingBox";
	obj *o = target(a0);
	return get_p(o, k, "NRect");
}

EXPORT int32_t NImage_get_Frame(void* a0) {
	GUARD;
	char k[512] = "Frame";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NImage_get_FrameCount(void* a0) {
	GUARD;
	char k[512] = "FrameCount";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT double NImage_get_FrameRate(void* a0) {
	GUARD;
	char k[512] = "FrameRate";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NImage_get_HRes(void* a0) {
	GUARD;
	char k[512] = "HRes";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NImage_get_HasRealRes(void* a0) {
	GUARD;
	char k[512] = "HasRealRes";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NImage_get_Height(void* a0) {
	GUARD;
	char k[512] = "Height";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NImage_get_Indirect(void* a0) {
	GUARD;
	char k[512] = "Indirect";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NImage_get_Orientation(void* a0) {
	GUARD;
	char k[512] = "Orientation";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NImage_get_Selection(void* a0) {
	GUARD;
	char k[512] = "Selection";
	obj *o = target(a0);
	return get_p(o, k, "NRect");
}

EXPORT uint16_t* NImage_get_Type(void* a0) {
	GUARD;
	char k[512] = "Type";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT double NImage_get_VRes(void* a0) {
	GUARD;
	char k[512] = "VRes";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NImage_get_Width(void* a0) {
	GUARD;
	char k[512] = "Width";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NImage_put_Frame(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Frame";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NMem_Delete(void* a0, void* a1) {
	GUARD;
	free(a1);
}

EXPORT void NMem_MemCpyS32(void* a0, int32_t a1, uint8_t* a2, int32_t a3) {
	GUARD;
	if (a0 && a2 && a3 <= a1) memcpy(a0, a2, (size_t)a3);
}

EXPORT void* NMem_New(void* a0, int64_t a1, void** a2) {
	GUARD;
	if (a2) *a2 = NULL;
	return calloc(1, a1 > 0 ? (size_t)a1 : 1);
}

EXPORT void* NMem_Resize(void* a0, void* a1, int64_t a2, void** a3) {
	GUARD;
	if (a3) *a3 = NULL;
	return realloc(a1, a2 > 0 ? (size_t)a2 : 1);
}

EXPORT void* NMem_StrLen(void* a0) {
	GUARD;
	return a0 ? (void *)(uintptr_t)strlen((const char *)a0) : 0;
}

EXPORT void* NMem_U16sLen(void* a0) {
	GUARD;
	size_t n = 0; const uint16_t *p = a0; while (p && p[n]) n++; return (void *)(uintptr_t)n;
}

EXPORT void* NMem_U32sLen(void* a0) {
	GUARD;
	size_t n = 0; const uint32_t *p = a0; while (p && p[n]) n++; return (void *)(uintptr_t)n;
}

EXPORT uint16_t* NPDFRect_get_String(void* a0, void* a1) {
	GUARD;
	/* The rectangle is the caller's own (four doubles), read and written in place. */
	double *r = a1, z[4] = {0, 0, 0, 0}; char b[160]; if (!r) r = z;
	snprintf(b, sizeof b, "%.15g %.15g %.15g %.15g", r[0], r[1], r[2], r[3]); return (uint16_t *)bstr(b);
}

EXPORT void NPDFRect_put_String(void* a0, void* a1, const uint16_t* a2) {
	GUARD;
	double *r = a1, v[4]; char *s = u8(a2);
	if (r && sscanf(s, "%lf %lf %lf %lf", v, v + 1, v + 2, v + 3) == 4) memcpy(r, v, sizeof v);
	free(s);
}

EXPORT int32_t NPoint_Compare(void* a0, void* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT void NPoint_CopyPoint(void* a0, void* a1) {
	GUARD;
	
}

EXPORT void NPoint_Delete(void* a0) {
	GUARD;
	
}

EXPORT int32_t NPoint_GetValueHash(void* a0) {
	GUARD;
	char k[512] = "ValueHash";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NPoint_New(void* a0, void* a1) {
	GUARD;
	obj *o = obj_new("NPoint");
	return o;
}

EXPORT void NPoint_SetContext(void* a0, const uint16_t* a1, int32_t a2, void* a3, int32_t a4) {
	GUARD;
	char k[512] = "Context";
	key_add_s(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_i(o, k, a4);
}

EXPORT uint16_t* NPoint_get_String(void* a0) {
	GUARD;
	obj *o = target(a0); char b[80]; snprintf(b, sizeof b, "%.15g %.15g", get_d(o, "X"), get_d(o, "Y")); return (uint16_t *)bstr(b);
}

EXPORT double NPoint_get_X(void* a0) {
	GUARD;
	char k[512] = "X";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NPoint_get_Y(void* a0) {
	GUARD;
	char k[512] = "Y";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT void NPoint_put_String(void* a0, const uint16_t* a1) {
	GUARD;
	obj *o = target(a0); char *s = u8(a1); double v[2]; if (sscanf(s, "%lf %lf", v, v + 1) == 2) { set_d(o, "X", v[0]); set_d(o, "Y", v[1]); } free(s);
}

EXPORT void NPoint_put_X(void* a0, double a1) {
	GUARD;
	char k[512] = "X";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NPoint_put_Y(void* a0, double a1) {
	GUARD;
	char k[512] = "Y";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT int32_t NRect_Compare(void* a0, void* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT void NRect_Delete(void* a0) {
	GUARD;
	
}

EXPORT void NRect_GetContext(void* a0, void* a1) {
	GUARD;
	/* XRectContext: ScaleX, ScaleY, ContainerRight, ContainerTop, Orientation. The container's sides are
	   those of the rectangle SetContext was given; unit scale and orientation are the engine's and stay zero. */
	obj *o = target(a0), *c = as_obj(get_p(o, "Container", NULL)); double *x = a1;
	if (x) { x[0] = x[1] = 0; x[2] = get_d(c, "Right"); x[3] = get_d(c, "Top"); *(int32_t *)(x + 4) = 0; }
}

EXPORT int32_t NRect_GetValueHash(void* a0) {
	GUARD;
	char k[512] = "ValueHash";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NRect_Inset(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", get_d(o, "Left") + a1); set_d(o, "Right", get_d(o, "Right") - a1); set_d(o, "Bottom", get_d(o, "Bottom") + a2); set_d(o, "Top", get_d(o, "Top") - a2);
}

EXPORT void NRect_Intersect(void* a0, void* a1) {
	GUARD;
	
}

EXPORT void NRect_Magnify(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Right", get_d(o, "Left") + (get_d(o, "Right") - get_d(o, "Left")) * a1); set_d(o, "Top", get_d(o, "Bottom") + (get_d(o, "Top") - get_d(o, "Bottom")) * a2);
}

EXPORT void NRect_Move(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", get_d(o, "Left") + a1); set_d(o, "Right", get_d(o, "Right") + a1); set_d(o, "Bottom", get_d(o, "Bottom") + a2); set_d(o, "Top", get_d(o, "Top") + a2);
}

EXPORT void* NRect_New(void* a0, void* a1) {
	GUARD;
	obj *o = obj_new("NRect");
	return o;
}

EXPORT void NRect_Position(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); double w = get_d(o, "Right") - get_d(o, "Left"), h = get_d(o, "Top") - get_d(o, "Bottom"); set_d(o, "Left", a1); set_d(o, "Bottom", a2); set_d(o, "Right", a1 + w); set_d(o, "Top", a2 + h);
}

EXPORT void NRect_Resize(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "Right", get_d(o, "Left") + a1); set_d(o, "Top", get_d(o, "Bottom") + a2);
}

EXPORT void NRect_ResizeAndPosition(void* a0, double a1, double a2, double a3, double a4) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", a1); set_d(o, "Bottom", a2); set_d(o, "Right", a1 + a3); set_d(o, "Top", a2 + a4);
}

EXPORT void NRect_SetContext(void* a0, const uint16_t* a1, int32_t a2, void* a3, int32_t a4, void* a5) {
	GUARD;
	set_pp(target(a0), "Container", a3);
}

EXPORT void NRect_SetSides(void* a0, double a1, double a2, double a3, double a4) {
	GUARD;
	obj *o = target(a0); set_d(o, "Left", a1); set_d(o, "Bottom", a2); set_d(o, "Right", a3); set_d(o, "Top", a4);
}

EXPORT double NRect_get_Bottom(void* a0) {
	GUARD;
	char k[512] = "Bottom";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NRect_get_Height(void* a0) {
	GUARD;
	obj *o = target(a0); return get_d(o, "Top") - get_d(o, "Bottom");
}

EXPORT double NRect_get_Left(void* a0) {
	GUARD;
	char k[512] = "Left";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NRect_get_Pin(void* a0) {
	GUARD;
	char k[512] = "Pin";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT double NRect_get_Right(void* a0) {
	GUARD;
	char k[512] = "Right";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT uint16_t* NRect_get_String(void* a0) {
	GUARD;
	obj *o = target(a0); char b[160]; snprintf(b, sizeof b, "%.15g %.15g %.15g %.15g", get_d(o, "Left"), get_d(o, "Bottom"), get_d(o, "Right"), get_d(o, "Top")); return (uint16_t *)bstr(b);
}

EXPORT double NRect_get_Top(void* a0) {
	GUARD;
	char k[512] = "Top";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT double NRect_get_Width(void* a0) {
	GUARD;
	obj *o = target(a0); return get_d(o, "Right") - get_d(o, "Left");
}

EXPORT void NRect_put_Bottom(void* a0, double a1) {
	GUARD;
	char k[512] = "Bottom";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NRect_put_Height(void* a0, double a1) {
	GUARD;
	obj *o = target(a0); set_d(o, "Top", get_d(o, "Bottom") + a1);
}

EXPORT void NRect_put_Left(void* a0, double a1) {
	GUARD;
	char k[512] = "Left";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NRect_put_Pin(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Pin";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT void NRect_put_Right(void* a0, double a1) {
	GUARD;
	char k[512] = "Right";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NRect_put_String(void* a0, const uint16_t* a1) {
	GUARD;
	obj *o = target(a0); char *s = u8(a1); double v[4] = {0, 0, 0, 0}; int n = sscanf(s, "%lf %lf %lf %lf", v, v + 1, v + 2, v + 3); free(s); if (n == 4) { set_d(o, "Left", v[0]); set_d(o, "Bottom", v[1]); set_d(o, "Right", v[2]); set_d(o, "Top", v[3]); }
}

EXPORT void NRect_put_Top(void* a0, double a1) {
	GUARD;
	char k[512] = "Top";
	obj *o = target(a0);
	set_d(o, k, a1);
}

EXPORT void NRect_put_Width(void* a0, double a1) {
	GUARD;
	obj *o = target(a0); set_d(o, "Right", get_d(o, "Left") + a1);
}

EXPORT void NRenderOpts_Delete(void* a0) {
	GUARD;
	
}

EXPORT double NRenderOpts_GetDouble(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Double";
	key_add_i(k, a1);
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NRenderOpts_GetInt(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Int";
	key_add_i(k, a1);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NRenderOpts_GetString(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "String";
	key_add_i(k, a1);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void NRenderOpts_SetCropBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "CropBox";
	obj *o = target(a0);
	set_pp(o, k, a1);
}

EXPORT void NRenderOpts_SetDouble(void* a0, int32_t a1, double a2) {
	GUARD;
	char k[512] = "Double";
	key_add_i(k, a1);
	obj *o = target(a0);
	set_d(o, k, a2);
}

EXPORT void NRenderOpts_SetInt(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Int";
	key_add_i(k, a1);
	obj *o = target(a0);
	set_i(o, k, a2);
}

EXPORT void NRenderOpts_SetString(void* a0, int32_t a1, const uint16_t* a2) {
	GUARD;
	char k[512] = "String";
	key_add_i(k, a1);
	obj *o = target(a0);
	set_s(o, k, u8(a2));
}

EXPORT void NRender_Delete(void* a0) {
	GUARD;
	
}

EXPORT void* NRender_GetOptions(void* a0) {
	GUARD;
	char k[512] = "Options";
	obj *o = target(a0);
	return get_p(o, k, "NRenderOpts");
}

EXPORT int32_t NSettings_AddRefCoreEngine(void* a0, int32_t a1) {
	GUARD;
	static int refs; refs += a1 ? 1 : -1; return refs;
}

EXPORT int32_t NSettings_ConfigureMSHtml(void* a0, int32_t a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;
	return 0;
}

EXPORT uint16_t* NSettings_ExpandEnvironmentString(void* a0, const uint16_t* a1) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT int32_t NSettings_FileSignatureOK(void* a0, const uint16_t* a1, void** a2) {
	GUARD;
	if (a2) *a2 = NULL;
	return 0;
}

EXPORT void NSettings_FinalizeCoreEngine(int32_t a0, void* a1) {
	GUARD;
	(void)a1;
}

EXPORT int32_t NSettings_GetEmbeddedFile(void* a0, const uint16_t* a1, const uint16_t* a2, void* a3, int32_t a4) {
	GUARD;
	char k[512] = "EmbeddedFile";
	key_add_s(k, a1);
	key_add_s(k, a2);
	key_add_i(k, a4);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NSettings_GetFileVersion(void* a0, const uint16_t* a1, int32_t* a2, int32_t* a3, int32_t* a4, int32_t* a5) {
	GUARD;
	char k[512] = "FileVersion";
	key_add_s(k, a1);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NSettings_GetPrefInt(void* a0, const uint16_t* a1, void* a2) {
	GUARD;
	/* A preference answers what was set (SetPrefString); unset, a pool's process limit answers a
	   positive default, so a pool can start a process, and any other preference zero. */
	char k[512] = "Pref";
	key_add_s(k, a1);
	obj *o = target(a0);
	if (find(o, k, 0)) return (int32_t)get_i(o, k);
	return strstr(k, "MaxProcesses") || !strcmp(k, "Pref:MaximumProcesses") ? 4 : 0;
}

EXPORT uint16_t* NSettings_GetPrefString(void* a0, const uint16_t* a1, void* a2) {
	GUARD;
	/* A value given sets the preference (and answers no error); none reads it. */
	char k[512] = "Pref";
	key_add_s(k, a1);
	obj *o = target(a0);
	if (a2) { set_s(o, k, u8(a2)); return (uint16_t *)bstr(""); }
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void* NSettings_InitializeCoreEngine(int32_t a0, void* a1, void* a2, void** a3) {
	GUARD;
	if (a3) *a3 = NULL;
	return core;
}

EXPORT int32_t NSettings_InstallLicense(void* a0, const uint16_t* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT int32_t NSettings_InstallTrialLicense(void* a0, const uint16_t* a1) {
	GUARD;
	return 0;
}

EXPORT int32_t NSettings_Register(void* a0) {
	GUARD;
	return 0;
}

EXPORT int32_t NSettings_SetPrecision(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Precision";
	obj *o = target(a0);
	set_i(o, k, a1);
	return 1;
}

EXPORT uint16_t* NSettings_get_Key(void* a0) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NSettings_get_License(void* a0) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT int32_t NSettings_get_LicenseType(void* a0) {
	GUARD;
	return 0;
}

EXPORT int32_t NSettings_get_LicenseValid(void* a0) {
	GUARD;
	return 0;
}

EXPORT uint16_t* NSettings_get_Licensee(void* a0) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT int32_t NSettings_get_LogErrors(void* a0) {
	GUARD;
	char k[512] = "LogErrors";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NSettings_get_TempDir(void* a0) {
	GUARD;
	char k[512] = "TempDir";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NSettings_get_Version(void) {
	GUARD;
	return 14000;
}

EXPORT void NSettings_put_License(void* a0, const uint16_t* a1) {
	GUARD;
	(void)a1;
}

EXPORT uint16_t* NSettings_put_LogErrors(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "LogErrors";
	obj *o = target(a0);
	set_i(o, k, a1);
	return (uint16_t *)bstr("");
}

EXPORT int32_t NSkia_AppendConicAsQuadsToMediaPath(void* a0, void* a1, void* a2) {
	GUARD;
	return 0;
}

EXPORT int32_t NSkia_AppendSkPathToMediaPath(void* a0, void* a1, void* a2, void* a3) {
	GUARD;
	return 0;
}

EXPORT void NSkia_DeleteSkPath(void* a0, void* a1) {
	GUARD;
	
}

EXPORT void* NSkia_PathOperate(void* a0, void* a1, void* a2, int32_t a3) {
	GUARD;
	return NULL;
}

EXPORT void* NSkia_SkPathFromMediaPath(void* a0, void* a1, void* a2) {
	GUARD;
	return NULL;
}

EXPORT void NSoup_Delete(void* a0) {
	GUARD;
	
}

EXPORT void* NSoup_GetOfType(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4) {
	GUARD;
	char k[512] = "OfType";
	key_add_i(k, a1);
	key_add_i(k, a2);
	key_add_i(k, a4);
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT int32_t NSoup_GetRevisionEOFs(void* a0, int32_t a1, void* a2, int32_t a3) {
	GUARD;
	char k[512] = "RevisionEOFs";
	key_add_i(k, a1);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int64_t NSoup_GetUnderlyingStreamData(void* a0, int64_t a1, int64_t a2, void* a3, uint16_t* a4) {
	GUARD;
	char k[512] = "UnderlyingStreamData";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return get_i(o, k);
}

EXPORT void* NSoup_GetXREFFromPos(void* a0, void* a1, int32_t a2, int64_t a3, void** a4, int64_t* a5, int64_t* a6, int64_t* a7, int64_t* a8, int64_t* a9, void** a10) {
	GUARD;
	if (a10) *a10 = 0;
	char k[512] = "XREFFromPos";
	key_add_i(k, a2);
	key_add_i(k, a3);
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT int64_t NSoup_GetXREFPosFromEOF(void* a0, int64_t a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;
	char k[512] = "XREFPosFromEOF";
	key_add_i(k, a1);
	obj *o = target(a0);
	return get_i(o, k);
}

EXPORT void* NSoup_New(void* a0) {
	GUARD;
	obj *o = obj_new("NSoup");
	return o;
}

EXPORT void* NSoup_NewFromThing(void* a0, void* a1) {
	GUARD;
	obj *o = obj_new("NSoup");
	return o;
}

EXPORT int32_t NSoup_Remove(void* a0, int32_t a1) {
	GUARD;
	return 0;
}

/* A document's soup numbers its objects in the document; a soup of no document numbers its own. */
static obj *soup_owner(void *soup) { obj *s = as_obj(soup), *d = s ? as_obj(get_p(s, "doc", NULL)) : NULL; return d ? d : s; }

EXPORT int32_t NSoup_get_Count(void* a0) {
	GUARD;
	obj *d = soup_owner(a0); return d ? d->nextId : 0;
}

EXPORT void* NSoup_get_Item(void* a0, int32_t a1, void* a2) {
	GUARD;
	obj *d = soup_owner(a0); char k[64]; snprintf(k, sizeof k, "Obj:%d", a1); return d ? get_p(d, k, NULL) : NULL;
}

EXPORT int32_t NSoup_get_Revisions(void* a0, int64_t* a1, int64_t* a2, int64_t* a3) {
	GUARD;
	char k[512] = "Revisions";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NSoup_put_Item(void* a0, int32_t a1, void* a2) {
	GUARD;
	/* The object takes the given number, or the next one when added (-2), and is found by it. */
	obj *d = soup_owner(a0), *t = as_obj(a2);
	if (d && t && (a1 > 0 || a1 == -2)) {
		int id = a1 == -2 ? doc_new_id(d) : a1; char n[64]; snprintf(n, sizeof n, "Obj:%d", id);
		if (id >= d->nextId) d->nextId = id + 1;
		set_i(t, "ID", id); set_pp(d, n, t); return id;
	}
	return 0;
}

EXPORT void NTextStyle_Delete(void* a0) {
	GUARD;
	
}

EXPORT void* NTextStyle_New(void* a0) {
	GUARD;
	obj *o = obj_new("NTextStyle");
	return o;
}

EXPORT double NTextStyle_get_PropDouble(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NTextStyle_get_PropInt32(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NTextStyle_get_PropString(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT void NTextStyle_set_PropDouble(void* a0, int32_t a1, int32_t a2, double a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_d(o, k, a3);
}

EXPORT void NTextStyle_set_PropInt32(void* a0, int32_t a1, int32_t a2, int32_t a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3);
}

EXPORT void NTextStyle_set_PropString(void* a0, int32_t a1, int32_t a2, const uint16_t* a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_s(o, k, u8(a3));
}

EXPORT void NThing_ClearDecompressedStreamAndDelete(void* a0, int32_t a1) {
	GUARD;
	
}

EXPORT void NThing_ClearStreamRawData(void* a0) {
	GUARD;
	
}

EXPORT void* NThing_Clone(void* a0) {
	GUARD;
	obj *o = obj_new("NThing");
	copy_props(o, as_obj(a0));
	return o;
}

EXPORT int32_t NThing_Compare(void* a0, void* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT int32_t NThing_CompressFlate(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT int32_t NThing_CopyData(void* a0, void* a1) {
	GUARD;
	return 0;
}

EXPORT void NThing_Delete(void* a0) {
	GUARD;
	
}

EXPORT void NThing_DeleteRenderRef(void* a0, void* a1) {
	GUARD;
	
}

EXPORT uint16_t* NThing_EnumeratePageContent(void* a0, void* a1, void* a2, void* a3, int32_t a4) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT void NThing_FreeData(void* a0, void* a1) {
	GUARD;
	free(a1);
}

EXPORT void NThing_GetFontInfo(void* a0, void* a1, void* a2, int32_t a3, int32_t* a4, int32_t* a5, void** a6) {
	GUARD;
	if (a4) *a4 = 0;
	if (a5) *a5 = 0;
	if (a6) *a6 = 0;

}

EXPORT uint16_t* NThing_GetInfo(void* a0, const uint16_t* a1, void* a2) {
	GUARD;
	/* What was set, else the entry of the object's dictionary at the path ("/A/B"): a name or string
	   as its text, a number or boolean as written. */
	char k[512] = "Info", *path = u8(a1), *q = path; const char *text = "";
	key_add_s(k, a1);
	obj *o = target(a0), *a = as_obj(get_p(o, "Atom", NULL));
	if (find(o, k, 0)) text = get_s(o, k);
	else {
		while (a && *q == '/') { char *e = strchr(q + 1, '/'); if (e) *e = 0; a = dict_get(a, q + 1); q = e ? (*e = '/', e) : q + strlen(q); }
		int64_t type = a && !*q ? atom_i(a, "Method_Type") : -1;
		if (type == 3 || type == 2) { prop_key(k, type == 3 ? "Method_Name" : "Method_Text", 0); text = get_s(a, k); }
		if (type == 1) { prop_key(k, "Method_DblValue", 0); if (!find(a, k, 0)) prop_key(k, "Method_IntValue", 0); text = get_s(a, k); }
		if (type == 0) text = atom_i(a, "Method_BoolValue") ? "true" : "false";
	}
	uint16_t *r = bstr(text); free(path); return r;
}

EXPORT uint16_t* NThing_GetRenderBitmapInfo(void* a0, void* a1, int32_t* a2, int32_t* a3, int32_t* a4) {
	GUARD;
	if (a2) *a2 = 0;
	if (a3) *a3 = 0;
	if (a4) *a4 = 0;
	char k[512] = "RenderBitmapInfo";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT uint16_t* NThing_GetRenderBitmapInfoDL(void* a0, void* a1, void* a2, int32_t* a3, int32_t* a4, int32_t* a5) {
	GUARD;
	if (a3) *a3 = 0;
	if (a4) *a4 = 0;
	if (a5) *a5 = 0;
	char k[512] = "RenderBitmapInfoDL";
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT uint32_t NThing_GetStreamRawData(void* a0, void* a1, void* a2) {
	GUARD;
	char k[512] = "StreamRawData";
	obj *o = target(a0);
	return (uint32_t)get_i(o, k);
}

EXPORT uint16_t* NThing_InvokeMethod(void* a0, int32_t a1, int32_t a2, int32_t a3, const uint16_t* a4) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT void* NThing_NewFromString(void* a0, const uint16_t* a1) {
	GUARD;
	/* Text that makes no object gives an object with no atom, as before. */
	char *text = latin1(a1); obj *o = thing_from_text(text);
	free(text); return o ? o : obj_new("NThing");
}

EXPORT void* NThing_NewFromTypeCode(void* a0, int32_t a1) {
	GUARD;
	/* A new object of the given type, with an empty dictionary atom, as doc_object makes them. */
	obj *o = obj_new("NThing"); set_i(o, "Type", a1); set_pp(o, "Atom", attach(atom_new(5)));
	return o;
}

EXPORT uint16_t* NThing_RenderBitmap(void* a0, const uint16_t* a1, void* a2, int32_t a3, int32_t a4, int32_t a5, int32_t a6, void* a7) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NThing_RenderBitmapFromDL(void* a0, const uint16_t* a1, void* a2, void* a3, int32_t a4, int32_t a5, int32_t a6, int32_t a7, void* a8) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NThing_RenderCaptureDL(void* a0, void* a1, void** a2) {
	GUARD;
	if (a2) *a2 = 0;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NThing_RenderData(void* a0, const uint16_t* a1, void* a2, int32_t* a3, void** a4, void** a5) {
	GUARD;
	if (a3) *a3 = 0;
	if (a4) *a4 = 0;
	if (a5) *a5 = 0;
	return (uint16_t *)bstr("");
}

EXPORT uint16_t* NThing_RenderDisposeDL(void* a0) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT void* NThing_RenderInit(void* a0) {
	GUARD;
	obj *o = obj_new("NThing");
	return o;
}

EXPORT uint16_t* NThing_RenderSave(void* a0, const uint16_t* a1, void* a2) {
	GUARD;
	return (uint16_t *)bstr("");
}

EXPORT void NThing_SetInfo(void* a0, const uint16_t* a1, const uint16_t* a2) {
	GUARD;
	char k[512] = "Info";
	key_add_s(k, a1);
	obj *o = target(a0);
	set_s(o, k, u8(a2));
}

EXPORT void* NThing_Transcode(void* a0) {
	GUARD;
	obj *o = obj_new("NThing");
	return o;
}

EXPORT int32_t NThing_get_AdbeExtLevel(void* a0, int32_t* a1, int32_t* a2) {
	GUARD;
	obj *o = target(a0); prop *p = find(o, "AdbeExtLevel", 0);
	if (a1) *a1 = (int32_t)get_i(o, "AdbeBaseVersion");
	if (a2) *a2 = (int32_t)get_i(o, "AdbeExtLevel");
	return p != NULL;
}

EXPORT int32_t NThing_get_Alive(void* a0) {
	GUARD;
	char k[512] = "Alive";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_ArtBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "ArtBox";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void* NThing_get_Atom(void* a0) {
	GUARD;
	char k[512] = "Atom";
	obj *o = target(a0);
	return get_p(o, k, "NAtom");
}

EXPORT void* NThing_get_BaseFont(void* a0) {
	GUARD;
	char k[512] = "BaseFont";
	obj *o = target(a0);
	return get_p(o, k, NULL);
}

EXPORT int32_t NThing_get_BleedBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "BleedBox";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_CropBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "CropBox";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_Gen(void* a0) {
	GUARD;
	char k[512] = "Gen";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_Hash(void* a0) {
	GUARD;
	char k[512] = "Hash";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_ID(void* a0) {
	GUARD;
	char k[512] = "ID";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_MediaBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "MediaBox";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NThing_get_PropData(void* a0, int32_t a1, int32_t a2, int32_t a3, void** a4, int32_t* a5) {
	GUARD;
	if (a4) *a4 = 0;
	if (a5) *a5 = 0;
	char k[512]; snprintf(k, sizeof k, "PropData:%d:%d", a1, a2); if (as_obj(a0)) data_get(as_obj(a0), k, a4, a5);
}

EXPORT int32_t NThing_get_PropInt32(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	/* The page tree's count is its document's pages; the catalog's page tree and outline, a page's
	   parent and an annotation's page are the objects its dictionary refers to. */
	obj *t = as_obj(a0), *d = as_obj(get_p(t, "doc", NULL)), *r;
	if (t && a1 == code("Count") && d) return d->pageCount;
	const char *entry = a1 == code("Pages") ? "Pages" : a1 == code("Outline") ? "Outlines" : a1 == code("Parent") ? "Parent" : a1 == code("Page") ? "P" : NULL;
	if (t && entry) return (r = dict_get(as_obj(get_p(t, "Atom", NULL)), entry)) && atom_i(r, "Method_Type") == 8 ? (int32_t)atom_i(r, "Method_RefID") : 0;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT uint16_t* NThing_get_PropString(void* a0, int32_t a1, int32_t a2, int32_t a3, void* a4, void* a5) {
	GUARD;
	obj *d = as_obj(get_p(target(a0), "doc", NULL));
	if (d && a1 == code("Pages")) {
		char *ids = malloc(12 * (size_t)d->pageCount + 1); size_t n = 0; ids[0] = 0;
		for (int i = 0; i < d->pageCount; i++) n += sprintf(ids + n, i ? ",%d" : "%d", d->pages[i]);
		void *r = bstr(ids); free(ids); return (uint16_t *)r;
	}
	/* Read under the key set_PropString writes (type, index); the id a3 is always zero. */
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	return (uint16_t *)bstr(get_s(o, k));
}

EXPORT int32_t NThing_get_TrimBox(void* a0, void* a1) {
	GUARD;
	char k[512] = "TrimBox";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int64_t NThing_get_Type(void* a0) {
	GUARD;
	/* An object given no kind takes the one its dictionary names. */
	obj *o = target(a0); int64_t type = get_i(o, "Type");
	return type ? type : type_of(as_obj(get_p(o, "Atom", NULL)));
}

EXPORT void* NThing_get_UnwrappedObject(void* a0) {
	GUARD;
	/* The stand-in wraps nothing: a document's object is its own unwrapped object, so two handles are the same object only when they are one. */
	return as_obj(a0);
}

EXPORT double NThing_get_UserUnit(void* a0) {
	GUARD;
	char k[512] = "UserUnit";
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT int32_t NThing_get_Version(void* a0) {
	GUARD;
	char k[512] = "Version";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NThing_get_Vertical(void* a0) {
	GUARD;
	char k[512] = "Vertical";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NThing_set_AdbeExtLevel(void* a0, int32_t a1, int32_t a2) {
	GUARD;
	obj *o = target(a0);
	set_i(o, "AdbeBaseVersion", a1); set_i(o, "AdbeExtLevel", a2);
}

EXPORT void NThing_set_Atom(void* a0, void* a1) {
	GUARD;
	char k[512] = "Atom";
	obj *o = target(a0);
	set_pp(o, k, attach(a1));
}

EXPORT void NThing_set_PropData(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4) {
	GUARD;
	/* Kept as given and read back under the same key; appended data goes on the end of the data. */
	char k[512] = "PropData";
	obj *o = target(a0); size_t n = a4 > 0 ? (size_t)a4 : 0;
	if (a1 == code("AppendData")) {
		void *old = NULL; int32_t len = 0; snprintf(k, sizeof k, "PropData:%d:0", code("Data")); data_get(o, k, &old, &len);
		old = realloc(old, (size_t)len + n + 1); if (n) memcpy((char *)old + len, a3, n); data_set(o, k, old, (size_t)len + n); free(old); return;
	}
	key_add_i(k, a1);
	key_add_i(k, a2);
	data_set(o, k, a3, n);
}

EXPORT void NThing_set_PropInt32(void* a0, int32_t a1, int32_t a2, int32_t a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_i(o, k, a3);
}

EXPORT void NThing_set_PropString(void* a0, int32_t a1, int32_t a2, const uint16_t* a3) {
	GUARD;
	char k[512] = "Prop";
	key_add_i(k, a1);
	key_add_i(k, a2);
	obj *o = target(a0);
	set_s(o, k, u8(a3));
}

EXPORT void NThing_set_Version(void* a0, int32_t a1) {
	GUARD;
	char k[512] = "Version";
	obj *o = target(a0);
	set_i(o, k, a1);
}

EXPORT int32_t NTransform_Compare(void* a0, void* a1, int32_t a2) {
	GUARD;
	return 0;
}

EXPORT void NTransform_Delete(void* a0) {
	GUARD;
	
}

EXPORT double NTransform_GetElement(void* a0, int32_t a1, int32_t a2, int32_t a3, int32_t a4, void* a5) {
	GUARD;
	char k[512] = "Element";
	key_add_i(k, a1);
	key_add_i(k, a2);
	key_add_i(k, a3);
	key_add_i(k, a4);
	obj *o = target(a0);
	return get_d(o, k);
}

EXPORT void NTransform_GetTransform(void* a0, double* a1, double* a2, double* a3, double* a4, double* a5, double* a6) {
	GUARD;
	obj *o = target(a0); int s = (int)get_i(o, "set"); if (a1) *a1 = s ? get_d(o, "m11") : 1; if (a2) *a2 = get_d(o, "m12"); if (a3) *a3 = get_d(o, "m21"); if (a4) *a4 = s ? get_d(o, "m22") : 1; if (a5) *a5 = get_d(o, "dx"); if (a6) *a6 = get_d(o, "dy");
}

EXPORT int32_t NTransform_GetValueHash(void* a0) {
	GUARD;
	char k[512] = "ValueHash";
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT void NTransform_Invert(void* a0) {
	GUARD;
	
}

EXPORT void NTransform_Magnify(void* a0, double a1, double a2, double a3, double a4) {
	GUARD;
	
}

EXPORT void* NTransform_New(void* a0, void* a1) {
	GUARD;
	obj *o = obj_new("NTransform");
	return o;
}

EXPORT void NTransform_Reset(void* a0) {
	GUARD;
	obj *o = target(a0); set_i(o, "set", 0); set_d(o, "m12", 0); set_d(o, "m21", 0); set_d(o, "dx", 0); set_d(o, "dy", 0);
}

EXPORT void NTransform_Rotate(void* a0, double a1, double a2, double a3) {
	GUARD;
	
}

EXPORT void NTransform_RotateRadians(void* a0, double a1, double a2, double a3) {
	GUARD;
	
}

EXPORT void NTransform_SetTransform(void* a0, double a1, double a2, double a3, double a4, double a5, double a6) {
	GUARD;
	obj *o = target(a0); set_d(o, "m11", a1); set_d(o, "m12", a2); set_d(o, "m21", a3); set_d(o, "m22", a4); set_d(o, "dx", a5); set_d(o, "dy", a6); set_i(o, "set", 1);
}

EXPORT void NTransform_Skew(void* a0, double a1, double a2, double a3, double a4) {
	GUARD;
	
}

EXPORT void NTransform_Translate(void* a0, double a1, double a2) {
	GUARD;
	obj *o = target(a0); set_d(o, "dx", get_d(o, "dx") + a1); set_d(o, "dy", get_d(o, "dy") + a2); if (!get_i(o, "set")) { set_d(o, "m11", 1); set_d(o, "m22", 1); set_i(o, "set", 1); }
}

EXPORT uint16_t* NTransform_get_String(void* a0) {
	GUARD;
	obj *o = target(a0); int s = (int)get_i(o, "set"); char b[200]; snprintf(b, sizeof b, "%.15g %.15g %.15g %.15g %.15g %.15g", s ? get_d(o, "m11") : 1, get_d(o, "m12"), get_d(o, "m21"), s ? get_d(o, "m22") : 1, get_d(o, "dx"), get_d(o, "dy")); return (uint16_t *)bstr(b);
}

EXPORT void NTransform_put_String(void* a0, const uint16_t* a1) {
	GUARD;
	obj *o = target(a0); char *s = u8(a1); double v[6]; int n = sscanf(s, "%lf %lf %lf %lf %lf %lf", v, v + 1, v + 2, v + 3, v + 4, v + 5); free(s); if (n == 6) NTransform_SetTransform(o, v[0], v[1], v[2], v[3], v[4], v[5]);
}

EXPORT int32_t NValidation_GetConformityFlag(void* a0, int32_t a1, void* a2, int32_t a3) {
	GUARD;
	char k[512] = "ConformityFlag";
	key_add_i(k, a1);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NValidation_GetConformityFlags(void* a0, int32_t a1, int32_t a2, void* a3, int32_t a4) {
	GUARD;
	char k[512] = "ConformityFlags";
	key_add_i(k, a1);
	key_add_i(k, a2);
	key_add_i(k, a4);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

EXPORT int32_t NValidation_GetValidationFlags(void* a0, int32_t a1, void* a2, int32_t a3) {
	GUARD;
	char k[512] = "ValidationFlags";
	key_add_i(k, a1);
	key_add_i(k, a3);
	obj *o = target(a0);
	return (int32_t)get_i(o, k);
}

__attribute__((constructor)) static void standin_init(void) { core = obj_new("Core"); }
