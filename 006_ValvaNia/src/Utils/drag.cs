/*
 * Moves one assembly component to an absolute 4x4 placement by dragging it through an NX component
 * positioning network. The constructor sets up the network and the starting matrix. Move then asks
 * CalTrans for the transform from the stored current matrix to the target, splits it into
 * orientation and translation, and drags the component by it. After each move the target becomes
 * the new current matrix, so successive calls must all refer to the same component's placement.
 */
using System;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.Utils
{
    /// <summary>
    /// 根据矩阵移动部件
    /// </summary>
    public class Drag
    {
        #region 变量
        NXOpen.Positioning.ComponentNetwork netWork;
        NXOpen.Positioning.ComponentPositioner positioner;
        UFSession theUfSession = UFSession.GetUFSession();
        Session theSession = Session.GetSession();
        #endregion
        #region 函数
        /// <summary>
        /// 根据开始矩阵计算变换矩阵
        /// </summary>
        /// <param name="workPart">工作部件对象</param>
        /// <param name="current">开始矩阵</param>
        public Drag(NXOpen.Part workPart, double[] current)
        {
            positioner = workPart.ComponentAssembly.Positioner;
            netWork = (NXOpen.Positioning.ComponentNetwork)positioner.EstablishNetwork();
            this.currentMtx44 = current;

        }

        /// <summary>
        /// 当前矩阵
        /// </summary>
        public double[] currentMtx44 = new double[16];
        /// <summary>
        /// 移动一个部件
        /// </summary>
        /// <param name="component">部件</param>
        /// <param name="position">部件要移动到的目标矩阵</param>
        public void Move(NXOpen.Assemblies.Component component, double[] position)
        {
            // Pads a shorter array with zeros, or truncates a longer one, to the 16 values
            // CalTrans expects. When the length changes, a new array is made and the caller's
            // array is left as it is.
            System.Array.Resize<double>(ref position, 16);
            double[] covertor = CalTrans(position);
            Matrix3x3 orientation;
            // Each orientation axis is read down a column of covertor; after the transpose in
            // CalTrans, that column holds a row of the relative rotation. Indices 3, 7 and 11 hold
            // the translation.
            orientation.Xx = covertor[0];
            orientation.Xy = covertor[4];
            orientation.Xz = covertor[8];
            orientation.Yx = covertor[1];
            orientation.Yy = covertor[5];
            orientation.Yz = covertor[9];
            orientation.Zx = covertor[2];
            orientation.Zy = covertor[6];
            orientation.Zz = covertor[10];
            Vector3d translation = new Vector3d(covertor[3], covertor[7], covertor[11]);
            if (netWork == null)
            {
                positioner = NXOpen.Session.GetSession().Parts.Work.ComponentAssembly.Positioner;
                netWork = (NXOpen.Positioning.ComponentNetwork)positioner.EstablishNetwork();
            }
            NXOpen.NXObject[] nXObjects2 = new NXOpen.Assemblies.Component[] { component };

            // Only this component is moved, and the network's constraints are removed before the
            // drag starts. The begin and end calls below form nested pairs that are closed in
            // reverse order.
            netWork.SetMovingGroup(nXObjects2);
            netWork.NetworkArrangementsMode = NXOpen.Positioning.ComponentNetwork.ArrangementsMode.Geometry;
            netWork.RemoveAllConstraints();
            netWork.BeginDrag();
            positioner.BeginMoveComponent();
            netWork.MoveObjectsState = true;
            netWork.DragByTransform(translation, orientation);
            positioner.EndMoveComponent();
            netWork.EndDrag();
            currentMtx44 = position;//执行移动之后要要把需要跳转到的矩阵付给当前矩阵，相当于更新起始矩阵，为什么要这样是因为方法中已经改变了起始矩阵
        }
        /// <summary>
        /// 根据开始矩阵计算变换矩阵
        /// </summary>
        /// <param name="position">移动部件的矩阵</param>
        /// <returns></returns>
        private double[] CalTrans(double[] position)//计算变换矩阵
        {
            double[] currentMtx44 = this.currentMtx44;
            double[] covertor44 = new double[16];
            double[] currentMtxINvert44 = new double[16];
            theUfSession.Mtx4.Invert(currentMtx44, currentMtxINvert44);//起始矩阵的逆矩阵
            // inverse(current) times position gives the relative transform. If position equals the
            // current matrix, the product is the identity, so Move drags by zero translation and
            // an identity orientation.
            theUfSession.Mtx4.Multiply(currentMtxINvert44, position, covertor44);//得到变换矩阵
            double[] xyzConvertor = new double[3];
            theUfSession.Mtx4.AskTranslation(covertor44, xyzConvertor);//得到矩阵的平移
            double[] rotConverto = new double[9];
            theUfSession.Mtx4.AskRotation(covertor44, rotConverto);//得到矩阵的旋转
            theUfSession.Mtx3.Transpose(rotConverto, rotConverto);//求矩阵的转置
            theUfSession.Mtx4.Initialize(1, xyzConvertor, rotConverto, covertor44);
            return covertor44;
        }
        #endregion

    }
}
