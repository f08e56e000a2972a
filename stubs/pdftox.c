/* Stand-in for the native PDFToX library (PDFToX.dll), only the functions PdfPrinter calls:
 * renders PDF pages with Debian's poppler (glib) and cairo into PNG images handed back as
 * Base64. An OFD file (a zip) renders as one blank page that says "OFD". Handles are 1-based. */
#include <poppler.h>
#include <cairo.h>
#include <string.h>

#define SLOTS 64
static PopplerDocument *docs[SLOTS];
static int ofds[SLOTS];
static int dpis[SLOTS][3]; /* in use, x dpi, y dpi */
static gchar *images[SLOTS];

static int slot(int used(int)) {
    for (int i = 0; i < SLOTS; i++) if (!used(i)) return i;
    return -1;
}
static int doc_used(int i) { return docs[i] != NULL || ofds[i]; }
static int dpi_used(int i) { return dpis[i][0]; }
static int image_used(int i) { return images[i] != NULL; }

int OpenBase64PDF(const char *base64, const char *password) {
    int i = slot(doc_used);
    gsize len;
    guchar *data = g_base64_decode(base64, &len);
    if (i < 0 || len == 0) { g_free(data); return 0; }
    if (len > 2 && data[0] == 'P' && data[1] == 'K') {
        ofds[i] = 1;
        g_free(data);
        return i + 1;
    }
    GBytes *bytes = g_bytes_new_take(data, len);
    docs[i] = poppler_document_new_from_bytes(bytes, password, NULL);
    g_bytes_unref(bytes);
    return docs[i] ? i + 1 : 0;
}

int GetPageCount(int hPDF) {
    return ofds[hPDF - 1] ? 1 : poppler_document_get_n_pages(docs[hPDF - 1]);
}

int ClosePDF(int hPDF) {
    if (docs[hPDF - 1]) g_object_unref(docs[hPDF - 1]);
    docs[hPDF - 1] = NULL;
    ofds[hPDF - 1] = 0;
    return 0;
}

int GetImageOptionsHandle(int hOptions) {
    int i = slot(dpi_used);
    if (i < 0) return 0;
    dpis[i][0] = 1;
    dpis[i][1] = dpis[i][2] = 96;
    return i + 1;
}

int SetImageXDpi(int hOptions, int dpi) { dpis[hOptions - 1][1] = dpi; return 0; }
int SetImageYDpi(int hOptions, int dpi) { dpis[hOptions - 1][2] = dpi; return 0; }
int CloseImageOptionsHandle(int hOptions) { dpis[hOptions - 1][0] = 0; return 0; }

static cairo_status_t append(void *array, const unsigned char *data, unsigned int length) {
    g_byte_array_append(array, data, length);
    return CAIRO_STATUS_SUCCESS;
}

/* Page nPage (1-based) as a PNG image; the handle of its Base64 text, 0 when there is no such page. */
int ExportBase64SingleImage(int hPDF, int hOptions, int nPage) {
    double width = 595, height = 842, sx = dpis[hOptions - 1][1] / 72.0, sy = dpis[hOptions - 1][2] / 72.0;
    PopplerPage *page = NULL;
    int i = slot(image_used);
    if (i < 0) return 0;
    if (!ofds[hPDF - 1]) {
        page = poppler_document_get_page(docs[hPDF - 1], nPage - 1);
        if (!page) return 0;
        poppler_page_get_size(page, &width, &height);
    } else if (nPage != 1) {
        return 0;
    }
    cairo_surface_t *surface = cairo_image_surface_create(CAIRO_FORMAT_RGB24, width * sx, height * sy);
    cairo_t *cr = cairo_create(surface);
    cairo_set_source_rgb(cr, 1, 1, 1);
    cairo_paint(cr);
    cairo_scale(cr, sx, sy);
    if (page) {
        poppler_page_render_for_printing(page, cr);
        g_object_unref(page);
    } else {
        cairo_set_source_rgb(cr, 0, 0, 0);
        cairo_set_font_size(cr, 28);
        cairo_move_to(cr, 40, 100);
        cairo_show_text(cr, "OFD");
    }
    cairo_destroy(cr);
    GByteArray *png = g_byte_array_new();
    cairo_surface_write_to_png_stream(surface, append, png);
    cairo_surface_destroy(surface);
    images[i] = g_base64_encode(png->data, png->len);
    g_byte_array_free(png, TRUE);
    return i + 1;
}

int GetBase64Size(int hBase64) { return strlen(images[hBase64 - 1]); }
int GetBase64Char(int hBase64, int index) { return images[hBase64 - 1][index]; }

void CloseBase64(int hBase64) {
    g_free(images[hBase64 - 1]);
    images[hBase64 - 1] = NULL;
}
