/*
 * Maps one MatrixD to another, with a ShapeTransform passed by reference.
 */
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
    delegate MatrixD ToSwfMatrixDelegate(MatrixD v, ref ShapeTransform transform);
}
