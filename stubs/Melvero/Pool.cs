// Replacement for the maker's framework, written from its callers: a pool of nodes cloned from one prefab and reused once destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace Melvero
{
    public class Pool : MonoBehaviour
    {
        public Node prefab;

        readonly List<Node> elements = new List<Node>();

        public Node Create()
        {
            Node node = elements.Find(element => !element.states.create);
            if (node == null)
            {
                node = Instantiate(prefab);
                node.transform.SetParent(transform, false);
                elements.Add(node);
            }
            return node.Create();
        }

        public List<Node> GetElements() => elements;

        public void Clear()
        {
            foreach (Node element in elements.ToArray())
                if (element.states.create)
                    element.Destroy();
        }

        public void Pause()
        {
            foreach (Node element in elements)
                element.Pause();
        }

        public void Resume()
        {
            foreach (Node element in elements)
                element.Resume();
        }
    }
}
