/*
 * Holds two small types for terrain chunks: an exception that wraps an inner error with a
 * dictionary of named arguments, and a value that pairs a chunk with an index and a local x/z.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PackRect = RectanglePacker.PackRect;

public class ChunkException : Exception {
    public Dictionary<string, object> args;
    public ChunkException(Exception e, Dictionary<string, object> args) : base("Chunk Exception", e) {
        this.args = args;
    }
}
public struct TerrainChunkSelection {
    public int index;
    public TerrainChunk chunk;
    public int localX, localZ;
    public TerrainChunkSelection(int index, TerrainChunk chunk, int localX, int localZ) {
        this.index = index; this.chunk = chunk; this.localX = localX; this.localZ = localZ;
    }
}
