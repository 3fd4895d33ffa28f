/*
 * Checks DeepCopy.Clone on small serializable graphs. A clone must be a new graph with its own
 * lists, and a self-reference must point at the copy. Two-dimensional arrays must keep their shape
 * and their nulls, and a dictionary must keep its case-insensitive comparer. An element shared
 * between a list and a HashSet must become one cloned object that the cloned set can still find
 * and remove.
 */
using System.Collections.Generic;
using Xunit;

public class DeepCopyTests
{
    [System.Serializable]
    class Node
    {
        public List<int> values = new List<int>();
        public Node other;
    }

    [Fact]
    public void CloneCopiesTheGraphAndKeepsSharedReferencesShared()
    {
        Node a = new Node();
        a.values.Add(3);
        // The node points at itself, so the copy must point at itself too, not back at the
        // original node.
        a.other = a;
        Node copy = DeepCopy.Clone(a);
        Assert.NotSame(a, copy);
        Assert.NotSame(a.values, copy.values);
        Assert.Equal(new List<int> { 3 }, copy.values);
        Assert.Same(copy, copy.other);
    }

    [Fact]
    public void CloneCopiesATwoDimensionalArrayAndKeepsADictionarysComparer()
    {
        Node[,] grid = { { new Node(), null }, { null, new Node() } };
        grid[1, 1].values.Add(7);
        Node[,] gridCopy = DeepCopy.Clone(grid);
        Assert.Equal(2, gridCopy.GetLength(1));
        Assert.NotSame(grid[1, 1], gridCopy[1, 1]);
        Assert.Equal(new List<int> { 7 }, gridCopy[1, 1].values);
        Assert.Null(gridCopy[0, 1]);
        Assert.Equal(4, DeepCopy.Clone(new int[,] { { 1, 2 }, { 3, 4 } })[1, 1]);

        var names = new Dictionary<string, int>(System.StringComparer.OrdinalIgnoreCase) { { "Wood", 3 } };
        Assert.Equal(3, DeepCopy.Clone(names)["WOOD"]);
    }

    [Fact]
    public void CloneOfAHashSetFindsAndRemovesItsClonedElements()
    {
        Node a = new Node();
        var set = new HashSet<Node> { a };
        var pair = new List<object> { a, set };
        var copy = DeepCopy.Clone(pair);
        var setCopy = (HashSet<Node>)copy[1];
        Assert.Contains((Node)copy[0], setCopy);
        Assert.True(setCopy.Remove((Node)copy[0]));
    }
}
