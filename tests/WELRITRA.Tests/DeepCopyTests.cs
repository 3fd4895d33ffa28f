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
        a.other = a;
        Node copy = DeepCopy.Clone(a);
        Assert.NotSame(a, copy);
        Assert.NotSame(a.values, copy.values);
        Assert.Equal(new List<int> { 3 }, copy.values);
        Assert.Same(copy, copy.other);
    }
}
